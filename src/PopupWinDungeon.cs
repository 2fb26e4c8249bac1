using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Result of a won dungeon (WIN_DUNGEON): the param is the dungeon number, the index object the
/// reward (BTDouble) that BTDungeonController.EndDungeon added to the dungeon's reward token.
/// </summary>
public class PopupWinDungeon : MonoBehaviour, IPopup
{
	// ui
	public Image _iconReward;
	public Text _tReward;

	public void GoActive()
	{
		PanelParam param = GetComponent<PanelParam>();
		TOKEN token = TOKEN.SURVIVE_TICKET + (int)param.GetParam();
		BTDouble reward = (BTDouble)param.GetParamObj();

		_iconReward.sprite = BTGameController.Instance.m_spriteProvider._iconTokens[(int)token];
		_tReward.text = string.Format("{0} +{1}", BTDataManager.Instance.GetLocalizedString(string.Format("token_{0}", (int)token)), reward.GetStringNum());
	}
	#region interface
	public void GoActive(UnityAction action)
	{
	}
	#endregion
}
