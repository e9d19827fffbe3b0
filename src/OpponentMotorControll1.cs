using UnityEngine;

/// <summary>
/// A rival bike. It rides forward along z at speed while start is on, but only where CoinAct's
/// totalOpp counts it: riders besides the player are totalOpp - 1, so bike 1 rides in single races
/// and every knockout stage, and none rides in time-beat. The first time it passes the finish while
/// the race is on, it counts an opponent lap.
/// </summary>
public class OpponentMotorControll1 : MonoBehaviour {

	public bool start;
	public float speed = 25f;

	protected int bikeNo = 1;
	private bool finished;

	void Update () {
		CoinAct hud = Common.instance.GetComponent<CoinAct> ();
		if (!start || bikeNo >= hud.totalOpp) {
			return;
		}
		transform.position += new Vector3 (0, 0, speed * Time.deltaTime);

		if (!finished && transform.position.z >= Common.instance.playerBike.GetComponent<MotorControl> ().distance) {
			finished = true;
			// A rival crossing after the race is decided changes nothing.
			if (hud.race_mode.Equals ("Idle")) {
				Common.instance.OppLap++;
			}
		}
	}
}
