using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;

/// <summary>
/// One daily quest: up to four monsters to kill with their progress, the rewards, a claim button
/// that works once the quest is done, and a cancel button.
/// </summary>
public class CellDailyQuest : TableViewCell
{
	public Image[] _imgMinions;
	public Text[] _tProgress;
	public Text _tRewardDia;
	public Text _tRewardGold;
	public Text _tRewardHonor;
	public Button _btnReward;
	public Button _btnCancel;

	DailyQuest _dq;
	int _row;
	TableView _tableView;

	public void Reset(DailyQuest dq, int row, TableView tableView)
	{
		_dq = dq;
		_row = row;
		_tableView = tableView;

		int[] mindex = { dq._dqd._mindex0, dq._dqd._mindex1, dq._dqd._mindex2, dq._dqd._mindex3 };
		int[] num = { dq._dqd._num0, dq._dqd._num1, dq._dqd._num2, dq._dqd._num3 };
		for (int i = 0; i < 4; ++i)
		{
			// A slot with no target (or no monster found) is not used by the quest.
			bool isUsed = num[i] > 0 && mindex[i] >= 0;
			_imgMinions[i].gameObject.SetActive(isUsed);
			_tProgress[i].gameObject.SetActive(isUsed);
			if (isUsed)
			{
				_imgMinions[i].sprite = BTGameController.Instance.m_spriteProvider._iconMinions[mindex[i]];
			}
		}

		_tRewardDia.text = string.Format("{0}", dq._dqd._rewardDia);
		// Gold is given in seconds of quest income, as BTDailyQuestController pays it.
		BTDouble gold = BTGameController.Instance.m_questC.GetLastRewardsPer1Sec();
		gold.Multiple(dq._dqd._rewardGold);
		_tRewardGold.text = gold.GetStringNum();
		_tRewardHonor.gameObject.SetActive(dq._dqd._rewardHonor > 0);
		_tRewardHonor.text = string.Format("{0}", dq._dqd._rewardHonor);

		// The quest list shifts after a claim or cancel, so the table is reloaded to rebuild every
		// row.
		_btnReward.onClick.RemoveAllListeners();
		_btnReward.onClick.AddListener(() =>
		{
			if (_dq._isDone == false)
			{
				return;
			}
			BTGameController.Instance.m_dailyQuestC.GetRewardDailyQuest(_row);
			_tableView.ReloadData();
		});

		_btnCancel.onClick.RemoveAllListeners();
		_btnCancel.onClick.AddListener(() =>
		{
			BTGameController.Instance.m_dailyQuestC.CancelDailyQuest(_row);
			_tableView.ReloadData();
		});

		UpdateCell();
	}

	/// <summary>
	/// Refreshes the kill counts and the claim button; PopupDailyQuest calls it every frame.
	/// </summary>
	public void UpdateCell()
	{
		int[] num = { _dq._dqd._num0, _dq._dqd._num1, _dq._dqd._num2, _dq._dqd._num3 };
		int[] progress = { _dq._progress0, _dq._progress1, _dq._progress2, _dq._progress3 };
		for (int i = 0; i < 4; ++i)
		{
			_tProgress[i].text = string.Format("{0}/{1}", Mathf.Min(progress[i], num[i]), num[i]);
		}

		_btnReward.interactable = _dq._isDone;
	}
}
