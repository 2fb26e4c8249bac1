using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Detail of one quest (QuestElement's Info button): index is the quest index. It shows the quest's
/// name and level and its quest buff: the effect it adds, the level that turns it on, and whether it
/// is on, off or locked, as the quest list's row tells it.
/// </summary>
public class PopupQuestDetail : MonoBehaviour, IPopup
{
	public Text _tName;
	public Text _tLevel;
	public Text _tBuff;
	public Text _tBuffOnOff;

	public void GoActive()
	{
		int index = GetComponent<PanelParam>().GetParamIndex();
		BTQuestController questC = BTGameController.Instance.m_questC;
		BT_DB.QuestParam qP = BTDataManager.Instance.GetQuestInfo(index);

		_tName.text = BTDataManager.Instance.GetLocalizedString(string.Format("q{0}", index));
		_tLevel.text = string.Format("Lv.{0}", questC.GetQuestData(index).GetLevelDisplay());

		// The effect as the relic controller adds it once the buff is on.
		_tBuff.text = string.Empty;
		if (qP.BuffIndex != (int)Defs.RELIC_EFFECT.NONE)
		{
			string name = BTDataManager.Instance.GetLocalizedString("re" + qP.BuffIndex.ToString());
			float value = BTGameController.Instance.m_relicC.GetDisplayEffectValue((Defs.RELIC_EFFECT)qP.BuffIndex, qP.BuffValue);
			_tBuff.text = string.Format("{0}: {1}% (Lv.{2})", name, value, qP.BuffLevActive);
		}

		// Quests above the player's quest-buff level have their buff locked.
		int cur;
		int goal;
		if (index > BTLocalUser.Instance.GetLevel_QuestBuff())
		{
			_tBuffOnOff.text = BTDataManager.Instance.GetLocalizedString("uiLock");
		}
		else if (questC.GetCurrentIndexQuestBuffOn(index, out cur, out goal))
		{
			_tBuffOnOff.text = BTDataManager.Instance.GetLocalizedString("uiON");
		}
		else
		{
			_tBuffOnOff.text = BTDataManager.Instance.GetLocalizedString("uiOFF");
		}
	}

	public void GoActive(UnityEngine.Events.UnityAction action)
	{
	}
}
