using UnityEngine;

/// <summary>
/// The third rival: rides in knockout stage 1 only.
/// </summary>
public class OpponentMotorControll3 : OpponentMotorControll1 {

	void Awake () {
		bikeNo = 3;
	}
}
