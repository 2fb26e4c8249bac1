using UnityEngine;

/// <summary>
/// Tapjoy offer-wall handler on the "TapjoyUnity" object. The offer wall is an outside service that
/// is not rebuilt here: each request is counted and printed.
/// </summary>
public class BTTapJoyHandler : MonoBehaviour {
	public int _numShowOfferWall;

	public void ShowOfferWallTapJoy() {
		_numShowOfferWall++;
		Debug.Log("[Tapjoy] show offer wall");
	}
}
