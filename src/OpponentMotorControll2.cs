using UnityEngine;

/// <summary>
/// The second rival: rides in knockout stages 1 and 2.
/// </summary>
public class OpponentMotorControll2 : OpponentMotorControll1 {

	void Awake () {
		bikeNo = 2;
	}
}
