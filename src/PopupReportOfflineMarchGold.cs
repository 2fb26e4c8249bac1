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
		// The gold amount comes as an object and is shown as Convert.ToString renders it, with no
		// "+" prefix or label.
		string textGold = Convert.ToString( paramObj );
		_tGold.text = textGold;

		var paramS = param.GetParam();
		_tStage.text = string.Format( "+{0}{1}", paramS, BTDataManager.Instance.GetLocalizedString("uiStage") );
	}

	/// <param name="action">can be null</param>
	public void GoActive( UnityEngine.Events.UnityAction action )
	{
	}
}
