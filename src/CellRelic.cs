using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Tacticsoft;

/// <summary>
/// One relic in the relic deck, inventory or shop list: its frame, name and effect, the button
/// (move between deck and inventory, or buy for the price shown, greyed out while the token is
/// short) and, for a relic that is evolved from another, the button that shows its recipe.
/// </summary>
public class CellRelic : TableViewCell
{
	public FrameRelic _frame;
	public Text _tName;
	public Text _tDesc;
	public Text _tCost;
	public Button _btn;
	public Button _btnRecipe;

	/// <summary>
	/// cost null: an owned relic, with no price.
	/// </summary>
	public void Reset(int index, int reinforce, UnityAction onFrame, TOKEN token, BTDouble cost, UnityAction onButton)
	{
		_frame.Reset(index, reinforce, true, onFrame);
		_tName.text = BTDataManager.Instance.GetLocalizedString(string.Format("r{0}", index));
		_tDesc.text = BTGameController.Instance.m_relicC.GetEffectDesc(index, reinforce);
		_tCost.text = cost == null ? string.Empty : cost.GetStringNum();

		_btn.interactable = cost == null || BTLocalUser.Instance.IsFullToken(token, cost);
		_btn.onClick.RemoveAllListeners();
		_btn.onClick.AddListener(onButton);

		_btnRecipe.gameObject.SetActive(BTDataManager.Instance.GetRevBeforeIndex(index) != -1);
		_btnRecipe.onClick.RemoveAllListeners();
		_btnRecipe.onClick.AddListener(() =>
		{
			PopupManager.Instance.Show(POPUP.RELIC_REV_MATERIAL, 0, index);
		});
	}
}
