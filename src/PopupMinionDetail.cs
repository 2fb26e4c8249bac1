using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Detail of one owned minion (MINION_DETAIL): param is its id, index its minion index. It shows
/// the frame (a tap opens the spec), name, level and the stats at its level and reinforce, and
/// offers the sale and the medal withdrawal. TabMinionDetail on the same popup turns the pages.
/// </summary>
public class PopupMinionDetail : MonoBehaviour, IPopup
{
	public FrameMinion _frame;
	public Text _tName;
	public Text _tLevel;
	public Text _tHp;
	public Text _tAtk;
	public Text _tDefPhysic;
	public Text _tDefMagic;
	public Button _btnSell;
	public Button _btnWithdraw;

	public void GoActive()
	{
		uint itemId = GetComponent<PanelParam>().GetParam();
		BTMinionData data = BTGameController.Instance.m_myDeckC.GetData(itemId) as BTMinionData;
		int index = data._index;
		int reinforce = data._reinforce.GetValue();

		_frame.Reset(index, reinforce, true, () =>
		{
			PopupManager.Instance.Show(POPUP.MINION_SPEC, 0, index);
		});
		_tName.text = BTDataManager.Instance.GetLocalizedString(string.Format("m{0}", index));
		_tLevel.text = string.Format("Lv.{0}", data._level + 1);

		SpecMinion s = Formula.GetSpec(index, reinforce, data._level);
		_tHp.text = s.hpNum.GetStringNum();
		_tAtk.text = s.atkNum.GetStringNum();
		_tDefPhysic.text = s.defPhysicNum.GetStringNum();
		_tDefMagic.text = s.defMagicNum.GetStringNum();

		_btnSell.onClick.RemoveAllListeners();
		_btnSell.onClick.AddListener(() =>
		{
			PopupManager.Instance.Show(POPUP.SELL_MINION, (uint)PopupCommon.TYPE.YES_NO, (int)PopupCommon.DESC.REALLY_SELL_MINION, () =>
			{
				BTGameController.Instance.m_myDeckC.SellItem(itemId);
			});
		});

		_btnWithdraw.onClick.RemoveAllListeners();
		_btnWithdraw.onClick.AddListener(() =>
		{
			if (reinforce == 0)
			{
				PopupManager.Instance.Show(POPUP.COMMON, 0, (int)PopupCommon.DESC.REINFORCE_ZERO);
				return;
			}
			PopupManager.Instance.Show(POPUP.WITHDRAW_MINION, (uint)Defs.COST_WITHDRAW_MEDAL, (int)PopupCommonDia.DESC.DO_WITHDRAW_MEDAL, () =>
			{
				BTGameController.Instance.m_myDeckC.WithdrawMedal(itemId);
			});
		});
	}

	public void GoActive(UnityEngine.Events.UnityAction action)
	{
	}
}
