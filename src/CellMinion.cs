using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Tacticsoft;

/// <summary>
/// One owned minion in the deck or inventory list: its frame (a tap opens the detail), rank, name,
/// level, the level-up button and the button that moves it between deck and inventory.
/// </summary>
public class CellMinion : TableViewCell
{
	public FrameMinion _frame;
	public Image _imgRank;
	public Text _tName;
	public Text _tLevel;
	public MinionUpgradeButton _btnUpgrade;
	public Button _btnMove;

	BTMinionData _data;

	public void Reset(BTMinionData data, UnityAction onMove)
	{
		_data = data;

		uint id = data.GetId();
		_frame.Reset(data._index, data._reinforce.GetValue(), true, () =>
		{
			BTGameController.Instance.m_myDeckC.ShowDetail(id);
		});
		_imgRank.sprite = BTGameController.Instance.m_spriteProvider._iconRanks[data._rank];
		_tName.text = BTDataManager.Instance.GetLocalizedString(string.Format("m{0}", data._index));

		// A reused cell may come from a minion at its max level, whose button was hidden.
		_btnUpgrade.gameObject.SetActive(true);
		_btnUpgrade.Reset(id, data._index, data._level, 1);

		_btnMove.onClick.RemoveAllListeners();
		_btnMove.onClick.AddListener(onMove);

		ResetDisplay();
	}

	/// <summary>
	/// Redraws the level and the level-up button from the minion's current state.
	/// </summary>
	public void ResetDisplay()
	{
		_tLevel.text = string.Format("Lv.{0}", _data._level + 1);
		_btnUpgrade.DisplayReset(_data._level);
	}
}
