/*
 * Opens a popup whose button opens a fixed store page URL. The listener is cleared and re-added on
 * every GoActive, so repeated opens leave only one handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupMinorUpdate : MonoBehaviour
    , IPopup
{
	
	public Button _btnGotoUpdate;

	void Start () {
	
	}
	
	public void GoActive()
	{
		this._btnGotoUpdate.onClick.RemoveAllListeners();
		this._btnGotoUpdate.onClick.AddListener(delegate {
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.daltatia.infimercs");
		});
	}

	public void GoActive(UnityEngine.Events.UnityAction action)
	{

	}
}
