/*
 * Shows a localized message with the parameter object inserted as text, and quits the application
 * from Update while Escape is held.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


using BT;

public class PopupExitBackBtn : MonoBehaviour, IPopup 
{
	public Text _tBack;
	public Text _tInfo;

	public PopupExitBackBtn()
	{
	}
	public void GoActive()
	{
		PanelParam param = GetComponent<PanelParam>();
		// Convert.ToString accepts any object, including null, so the format always gets a string
		// argument.
		string sUserInfo = System.Convert.ToString(param.GetParamObj());
		_tInfo.text = string.Format(BTDataManager.Instance.GetLocalizedString("uiLoadUnsyncDevice"), sUserInfo);
		_tBack.gameObject.SetActive(true);
	}
	#region interface
	public void GoActive(UnityEngine.Events.UnityAction action)
	{
	}
	#endregion	
	void Update()
	{
		// GetKey is true on every frame the key is held, so no press timing is tracked here.
		if( Input.GetKey(KeyCode.Escape))
		{
			Application.Quit();
			return;
		}		
	}
}
