/*
 * Confirming opens a prefilled inquiry mail through a mailto URL and then closes the popup. The
 * body carries the device model, app version, user id and user name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PopupPrivacyMail : MonoBehaviour, IPopup
{
	public Button _btnConfirm;

	public void Awake(){
	}
	
	public void GoActive(){
		_btnConfirm.onClick.RemoveAllListeners();
		_btnConfirm.onClick.AddListener(() => 
		{
			SendEmail();
			PopupManager.Instance.CloseLastPopup();
		});
	}

	public void GoActive(UnityEngine.Events.UnityAction action){
	}

	void SendEmail()
	{
		string email 	= "support@studio.example";
		string subject 	= MyEscapeURL("(무한용병단) 문의 메일");
		string sDevice 	= SystemInfo.deviceModel;
		string sAppVer 	= Application.version;
		string sId 		= BTLocalUser.Instance.GetUserId();
		string sName 	= BTLocalUser.Instance.GetUserName();

		// The fields are comma-separated with a trailing space, and the whole string is escaped as
		// one unit.
		string body 	= MyEscapeURL(String.Format("{0}, {1}, {2}, {3} ", sDevice, sAppVer, sId, sName));
		
		Application.OpenURL("mailto:"+email+"?subject="+subject+"&body="+body);
	}
	string MyEscapeURL (string url)
	{
		// EscapeURL encodes spaces as '+', which a mailto body would show literally, so they
		// become %20.
		return WWW.EscapeURL(url).Replace("+","%20");
	}


	
}
