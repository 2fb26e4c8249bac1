/*
 * On activation, shows the PanelParam integer in _tGold as a plus sign, the value, then the
 * localized uiStage text.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupReportOfflineMarch : MonoBehaviour, IPopup
{
	public Text	_tGold;

	public void GoActive()
	{
		PanelParam param = GetComponent<PanelParam>();
		var value = param.GetParam();
		_tGold.text = string.Format( "+{0}{1}", value, BTDataManager.Instance.GetLocalizedString("uiStage") );
	}

	/// <param name="action">can be null</param>
	public void GoActive( UnityEngine.Events.UnityAction action )
	{
	}
}
