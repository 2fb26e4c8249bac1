/*
 * On activation, shows the PanelParam object converted to a string in _tGold, and the PanelParam
 * integer in _tStage as plus, value, then localized uiStage text.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PopupReportOfflineMarchGold : MonoBehaviour, IPopup
{
	public Text	_tStage;
	public Text _tGold;

	public void GoActive()
	{
		PanelParam param = GetComponent<PanelParam>();
		object paramObj = param.GetParamObj();
		_tGold.text = Convert.ToString( paramObj );

		var offlineStage = param.GetParam();
		_tStage.text = string.Format( "+{0}{1}", offlineStage, BTDataManager.Instance.GetLocalizedString("uiStage") );
	}

	/// <param name="action">can be null</param>
	public void GoActive( UnityEngine.Events.UnityAction action )
	{
	}
}
