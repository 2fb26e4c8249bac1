using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// REBIRTH "UI/Popup/Rebirth", opened by BTFloorController.ClickRebirthButton from stage 30 on. It
/// shows the stage and the medals this rebirth gives; Confirm performs it: the medals, one more
/// rebirth, one more rebirth level (and its quest buff) when reborn from stage 50 on, the quests
/// and the battle cleared and the player back to stage 1, saved.
/// </summary>
public class PopupRebirth : MonoBehaviour, IPopup
{
	// ui
	public Text _tStage;
	public Text _tMedal;

	public void GoActive()
	{
		int stage = BTLocalUser.Instance.GetCurrentFloor();
		_tStage.text = string.Format("STAGE {0}", stage);
		_tMedal.text = string.Format("{0} +{1:n0}", BTDataManager.Instance.GetLocalizedString("token_1"), BTDataManager.Instance.GetRebirthReward(stage));
	}
	#region interface
	public void GoActive(UnityAction action)
	{
	}
	#endregion

	public void ClickConfirm()
	{
		BTLocalUser user = BTLocalUser.Instance;
		BTGameController gc = BTGameController.Instance;
		int stage = user.GetCurrentFloor();
		int medals = BTDataManager.Instance.GetRebirthReward(stage);

		user.AddToken(TOKEN.MEDAL, new BTDouble(medals));
		user.SetArchievement_totalMedal(user.GetArchievement_totalMedal() + medals);
		user.SetRebirthMedals_ForLogTemp(medals);
		user.SetArchievement_totalRebirth(user.GetArchievement_totalRebirth() + 1);
		bool isLevelUp = (stage >= 50);
		if (isLevelUp)
		{
			user.SetLevel_RebirthStage50(user.GetLevel_RebirthStage50() + 1);
		}

		PopupManager.Instance.CloseLastPopup();
		gc.StopBattle();
		gc.m_questC.Clear();
		gc.m_relicC.CalcAllEffects();
		gc.m_floorC.RebirthFloor();

		if (isLevelUp)
		{
			PopupManager.Instance.Show(POPUP.FX_REBIRTH_BUFF, 0, 0);
		}
	}
}
