/*
 * Shows a localized daily reward message with the parameter index inserted. A timer closes the
 * popup after 2.5 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


using BT;

public class PopupFxDailyReward : MonoBehaviour, IPopup 
{
	// ui
	public Text _desc;

	public void GoActive()
	{
		PanelParam param = GetComponent<PanelParam>();
		int paramIndex = param.GetParamIndex();
		_desc.text = string.Format(BTDataManager.Instance.GetLocalizedString("uiDailyRewardDesc"), paramIndex);
		

		// The earlier timer is stopped so a repeat activation restarts the full delay.
		BTGameController.Instance.m_magicC.Stop_Timer(gameObject, "DelayClosePopup");
		BTGameController.Instance.m_magicC.Start_Timer(gameObject, "DelayClosePopup", 2.5f, false, null);
	}
	public void DelayClosePopup()
	{
		PopupManager.Instance.ClosePopupIfAlive(POPUP.FX_DAILY_REWARD);
	}
	#region interface
	public void GoActive(UnityEngine.Events.UnityAction action)
	{
	}
	#endregion    
}
