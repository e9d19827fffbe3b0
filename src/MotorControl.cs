using UnityEngine;

/// <summary>
/// The player's bike. While start is on it rides forward along z, spends the booster tank for speed
/// and leans from the HUD buttons that CoinAct draws. Reaching distance, the finish line's z, counts
/// the lap, and in time-beat a new best time.
/// </summary>
public class MotorControl : MonoBehaviour {

	public bool start;
	public float distance;
	public float speed = 20f;
	public float boostSpeed = 15f;
	public float leanAngle = 15f;
	public float bestTime;

	// The tank runs from 100 to 0 and is spent at 20 a second while the booster is held.
	public static float powerShift;
	private bool finished;

	void Start () {
		powerShift = 100;
		// 0 means no best time yet.
		bestTime = PlayerPrefs.GetFloat ("BestTime");
	}

	void Update () {
		if (!start) {
			return;
		}
		CoinAct hud = gameObject.GetComponent<CoinAct> ();
		float v = speed;
		float pitch = 0;
		foreach (Touch touch in Input.touches) {
			// Touch y counts up from the bottom, but GUI rects count down from the top.
			Vector2 touchPos = new Vector2 (touch.position.x, Screen.height - touch.position.y);
			if (hud.BoosterRect.Contains (touchPos) && powerShift > 0) {
				powerShift -= 20 * Time.deltaTime;
				v = speed + boostSpeed;
			}
			if (hud.LeanUpRect.Contains (touchPos)) {
				pitch = -leanAngle;
			}
			if (hud.LeanDownRect.Contains (touchPos)) {
				pitch = leanAngle;
			}
		}
		transform.rotation = Quaternion.Euler (pitch, 0, 0);
		transform.position += new Vector3 (0, 0, v * Time.deltaTime);

		if (!finished && transform.position.z >= distance) {
			finished = true;
			gameObject.GetComponent<Common> ().lap++;
			// Knockout 2 is time-beat: a faster time, or the first one, is kept as the best.
			if (PlayerPrefs.GetInt ("Knockout") == 2 && (bestTime == 0 || ObjectController.localTime < bestTime)) {
				bestTime = ObjectController.localTime;
				PlayerPrefs.SetFloat ("BestTime", bestTime);
			}
		}
	}
}
