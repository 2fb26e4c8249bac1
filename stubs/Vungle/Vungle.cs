// Stand-in for the Vungle ads SDK: the pause/resume calls BTLocalUser makes. Ads are a service that
// is not rebuilt; it only records and prints what it is asked.
using UnityEngine;

public static class Vungle {
	public static bool IsPaused;

	public static void onPause() {
		IsPaused = true;
		Debug.Log("[Vungle] pause");
	}

	public static void onResume() {
		IsPaused = false;
		Debug.Log("[Vungle] resume");
	}
}
