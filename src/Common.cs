/*
 * Tracks lap counters and the player's race position against three opponent bikes, and drives
 * every bike's start flag from the one brake flag. Awake clears all four flags, and each Update
 * copies brake into them. While the root object's CoinAct is in Idle, Update recounts position.
 */
using UnityEngine;

public class Common : MonoBehaviour {

	public int lap;
	public int Midlap;
	public int TimeLaps;
	public int OppLap;

	public int position;
	public bool brake = true;

	public GameObject bike1;
	public GameObject bike2;
	public GameObject bike3;
	public GameObject playerBike;

	public static Common instance = null ;
	int level;

	// Use this for initialization
	void Start () {
		level = PlayerPrefs.GetInt ("KnockOutLevel");
	}
	
	void Awake(){
		// The last Common to wake becomes the static instance.
		instance = this;
		bike1.GetComponent<OpponentMotorControll1> ().start = false;
		bike2.GetComponent<OpponentMotorControll2> ().start = false;
		bike3.GetComponent<OpponentMotorControll3> ().start = false;
		playerBike.GetComponent<MotorControl> ().start = false;
	}

	// Update is called once per frame
	void Update () {

		// brake set to true makes start true on all four bikes.
		if(brake){
			bike1.GetComponent<OpponentMotorControll1>().start = true;
			bike2.GetComponent<OpponentMotorControll2>().start = true;
			bike3.GetComponent<OpponentMotorControll3>().start = true;
			playerBike.GetComponent<MotorControl>().start = true;
		}else{
			bike1.GetComponent<OpponentMotorControll1>().start = false;
			bike2.GetComponent<OpponentMotorControll2>().start = false;
			bike3.GetComponent<OpponentMotorControll3>().start = false;
			playerBike.GetComponent<MotorControl>().start = false;
		}
		if (transform.root.GetComponent<CoinAct> ().race_mode.Equals ("Idle")) {
			position = 1;
		
			// Position is 1 plus the number of opponents further along z; with bike1 and bike3
			// ahead it is 3, and a tie does not count as ahead.
			if(bike1.transform.position.z > playerBike.transform.position.z){
				position++;
			}
			if(bike2.transform.position.z > playerBike.transform.position.z){
				position++;
			}
			if(bike3.transform.position.z > playerBike.transform.position.z){
				position++;
			}
		}
	}
}
