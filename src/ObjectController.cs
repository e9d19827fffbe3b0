using UnityEngine;

/// <summary>
/// The race clock that the time-beat HUD shows. It starts at 0 in each race and runs with
/// Time.deltaTime, so it stands still while paused.
/// </summary>
public class ObjectController : MonoBehaviour {

	public static float localTime;

	void Start () {
		localTime = 0;
	}

	void Update () {
		localTime += Time.deltaTime;
	}
}
