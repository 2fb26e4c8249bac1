/*
 * Button that opens an offer wall chosen by saved language and device: Korean on a non-iPad device
 * opens a plugin with the device id; otherwise it uses the handler on the TapjoyUnity object, if
 * that object is found.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngameWallAd : MonoBehaviour {
	void Start()
	{
		Button btn = GetComponent<Button>();
		btn.onClick.RemoveAllListeners();
		btn.onClick.AddListener(()=>
		{
			LANGUAGE curLanguage = (LANGUAGE)PlayerPrefs.GetInt("lang", 0);
			bool isIPAD = SystemInfo.deviceModel.Contains("iPad");

			if (curLanguage == LANGUAGE.KOREA && !isIPAD)
			{
				string deviceId = BTLambdaAPI.GetDeviceId();
				Nas.Plugin.Instance.open(deviceId);
			}
			else
			{
				// 탭조이
				GameObject tapjoyObj = GameObject.Find("TapjoyUnity");
				if (tapjoyObj != null)
				{
					BTTapJoyHandler tjHandler = tapjoyObj.GetComponent<BTTapJoyHandler>();
					if (tjHandler != null)
						tjHandler.ShowOfferWallTapJoy();
				}
			}
		});
	}
}
