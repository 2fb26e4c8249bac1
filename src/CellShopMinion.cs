using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Tacticsoft;

/// <summary>
/// One minion on sale: its frame (a tap opens its spec), rank, name and the buy button with the
/// gold price, greyed out while the gold is short; for a minion evolved from another, the button
/// that shows its recipe (MINION_REV_MATERIAL).
/// </summary>
public class CellShopMinion : TableViewCell
{
	public FrameMinion _frame;
	public Image _imgRank;
	public Text _tName;
	public Text _tCost;
	public DisableButton _btnBuy;
	public Button _btnRecipe;

	public void Reset(int minionIndex, BTDouble cost, UnityAction onBuy)
	{
		_frame.Reset(minionIndex, 0, true, () =>
		{
			PopupManager.Instance.Show(POPUP.MINION_SPEC, 0, minionIndex);
		});
		_imgRank.sprite = BTGameController.Instance.m_spriteProvider._iconRanks[BTDataManager.Instance.GetMinionInfo(minionIndex).Rank];
		_tName.text = BTDataManager.Instance.GetLocalizedString(string.Format("m{0}", minionIndex));
		_tCost.text = cost.GetStringNum();

		_btnBuy.Interactable(BTLocalUser.Instance.IsFullToken(TOKEN.GOLD, cost));
		_btnBuy._btn.onClick.RemoveAllListeners();
		_btnBuy._btn.onClick.AddListener(onBuy);

		_btnRecipe.gameObject.SetActive(BTDataManager.Instance.GetRevMinionBeforeIndex(minionIndex) != -1);
		_btnRecipe.onClick.RemoveAllListeners();
		_btnRecipe.onClick.AddListener(() =>
		{
			PopupManager.Instance.Show(POPUP.MINION_REV_MATERIAL, 0, minionIndex);
		});
	}
}
