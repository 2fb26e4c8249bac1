/*
 * Shows the rebirth level and the quest buffs derived from it, without any animation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


using BT;

public class PopupLevRebirth : MonoBehaviour, IPopup 
{
	// ui
	public Text _tLevRebirth;
	public Text _tQuestGoldInc;
	public Text _tQuestTimeDec;
	public Text _tQuestCostDec;

	void Awake()
	{
	}
	public void GoActive()
	{
		int currRebirthStage = BTLocalUser.Instance.GetLevel_RebirthStage50();
		_tLevRebirth.text = string.Format("Lv.{0}", currRebirthStage);
		
		// Gold increase is a whole percent: the per-level unit times the rebirth level, so level 3
		// with a unit of 5 gives "+ 15%".
		int questRewardIncPercent = Defs.UNIT_BUFF_REBIRTH_QUEST_GOLD_INCREASE * currRebirthStage;
		_tQuestGoldInc.text = string.Format("+ {0}%", questRewardIncPercent);
		
		int questTimeDecPercent = Defs.UNIT_BUFF_REBIRTH_QUEST_TIME_DECREASE * currRebirthStage;
		// The converter's result is read as tenths of a percent; 87 gives head 8 and tail 7, shown
		// as "- 8.7%".
		int questTimeDecPercent1000 = Formula.ConvertDisplayDecreasePercent1000(questTimeDecPercent);
		int questTimeDecPercentHead = questTimeDecPercent1000 / 10;
		int questTimeDecPercentTail = questTimeDecPercent1000 %10;
		_tQuestTimeDec.text = string.Format("- {0}.{1}%", questTimeDecPercentHead, questTimeDecPercentTail);
		
		int questCostDecPercent = Defs.UNIT_BUFF_REBIRTH_QUEST_UPGRADE_COST_DECREASE * currRebirthStage;
		// The time variables are reused to format the upgrade cost decrease the same way.
		questTimeDecPercent1000 = Formula.ConvertDisplayDecreasePercent1000(questCostDecPercent);
		questTimeDecPercentHead = questTimeDecPercent1000 / 10;
		questTimeDecPercentTail = questTimeDecPercent1000 %10;
		_tQuestCostDec.text = string.Format("- {0}.{1}%", questTimeDecPercentHead, questTimeDecPercentTail);
	}
	#region interface
	public void GoActive(UnityEngine.Events.UnityAction action)
	{
	}
	#endregion	
}
