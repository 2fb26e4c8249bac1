/*
 * Shows the rebirth buff level and three derived quest buffs, then triggers the rebirth buff
 * animation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


using BT;

public class PopupFxRibirthBuff : MonoBehaviour, IPopup 
{
	// ui
	public Animator _aniFx;

	public Text _tLev;

	public Text _tQuestRewardBuff;
	public Text _tQuestTimeBuff;
	public Text _tQuestCostBuff;
	
	void Awake()
	{
	}
	public void GoActive()
	{
		int currRebirthStage = BTLocalUser.Instance.GetLevel_RebirthStage50();
		_tLev.text = string.Format("{0} Lv.{1}", BTDataManager.Instance.GetLocalizedString("uiTitleBuffRebirth"), currRebirthStage);

		// Gold increase is a plain whole percent: the per-level unit times the rebirth level.
		int questRewardIncPercent = Defs.UNIT_BUFF_REBIRTH_QUEST_GOLD_INCREASE * currRebirthStage;
		_tQuestRewardBuff.text = string.Format("+ {0}%", questRewardIncPercent);

		int questTimeDecPercent = Defs.UNIT_BUFF_REBIRTH_QUEST_TIME_DECREASE * currRebirthStage;
		// The converter's result is read as tenths of a percent; a result of 125 gives head 12 and
		// tail 5, shown as "- 12.5%".
		int questTimeDecPercent1000 = Formula.ConvertDisplayDecreasePercent1000(questTimeDecPercent);
		int questTimeDecPercentHead = questTimeDecPercent1000 / 10;
		int questTimeDecPercentTail = questTimeDecPercent1000 %10;
		_tQuestTimeBuff.text = string.Format("- {0}.{1}%", questTimeDecPercentHead, questTimeDecPercentTail);

		int questCostDecPercent = Defs.UNIT_BUFF_REBIRTH_QUEST_UPGRADE_COST_DECREASE * currRebirthStage;
		// The time-buff variables are reused to format the upgrade cost decrease the same way.
		questTimeDecPercent1000 = Formula.ConvertDisplayDecreasePercent1000(questCostDecPercent);
		questTimeDecPercentHead = questTimeDecPercent1000 / 10;
		questTimeDecPercentTail = questTimeDecPercent1000 %10;
		_tQuestCostBuff.text = string.Format("- {0}.{1}%", questTimeDecPercentHead, questTimeDecPercentTail);

		_aniFx.SetTrigger("rebirth_buff");
	}
	#region interface
	public void GoActive(UnityEngine.Events.UnityAction action)
	{
	}
	#endregion
}
