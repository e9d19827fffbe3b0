// Ad-service stand-in: the game's banner and interstitial ads are not shown here. Each call logs one
// line for the host; nothing goes to the network.
using UnityEngine;

public static class AdsManager {

	public static void ShowBanner () {
		Debug.Log ("Ad: banner");
	}

	public static void ShowAdmobInterstitial () {
		Debug.Log ("Ad: interstitial");
	}
}
