/*
 * Shows the diamond, gold and honor amounts of a quest reward passed as a dictionary. A timer
 * closes the popup after 2.5 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using System.Collections;
using System.Collections.Generic;

using BT;

public class PopupFxDailyQuestReward : MonoBehaviour, IPopup 
{
	// ui
	public Text _tDia;
	public Text _tGold;
	public Text _tHonor;

	public Image _imgGold;
	public Image _imgHonor;

	public void GoActive()
	{
		PanelParam param = GetComponent<PanelParam>();
		
		// A null parameter object skips the amount display, but the close timer still starts.
		IDictionary dicQuestReward =  (IDictionary)param.GetParamObj();
		
		if( dicQuestReward != null)
		{
			// Values are unboxed straight to int, so each key must be present with a boxed int or
			// the cast throws.
			int nDia = (int)dicQuestReward["dia"];
			_tDia.text = string.Format("{0}", nDia);
			
			int gold = (int)dicQuestReward["gold"];
			if( gold > 0)
			{
				_imgGold.gameObject.SetActive(true);
				// Gold is displayed as the quest's per-second reward multiplied by the gold count,
				// for example a per-second value times 30.
				BTDouble reward1Sec = BTGameController.Instance.m_questC.GetLastRewardsPer1Sec();
				reward1Sec.Multiple(gold);
				_tGold.text = string.Format("{0}", reward1Sec.GetStringNum());
			}else{
				_imgGold.gameObject.SetActive(false);
			}
			int honor = (int)dicQuestReward["honor"];
			if( gold > 0)
			{
				_imgHonor.gameObject.SetActive(true);
				_imgHonor.gameObject.SetActive(false);
			}else{
				_imgHonor.gameObject.SetActive(false);
			}
		}

		// Stopping first means reopening restarts the 2.5 second countdown instead of keeping an
		// earlier one.
		BTGameController.Instance.m_magicC.Stop_Timer(gameObject, "DelayClosePopup");
		BTGameController.Instance.m_magicC.Start_Timer(gameObject, "DelayClosePopup", 2.5f, false, null);
	}
	public void DelayClosePopup()
	{
		PopupManager.Instance.ClosePopupIfAlive(POPUP.FX_DAILY_QUEST);
	}
	#region interface
	public void GoActive(UnityEngine.Events.UnityAction action)
	{
	}
	#endregion
}
