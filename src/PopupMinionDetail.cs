using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Detail of one owned minion (MINION_DETAIL): param is its id, index its minion index. It shows
/// the frame (a tap opens the spec), name, level and the stats at its level and reinforce, and
/// offers the sale and the medal withdrawal; its evolution page (RefreshRev). TabMinionDetail on the
/// same popup turns the pages.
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
	public Text _tRevTo;
	public Text _tRevCost;
	public Button _btnRev;
	/// <summary>
	/// Each with its Text on the same object.
	/// </summary>
	public Button[] _btnMaterials;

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

		BTGameController.Instance.m_myDeckC.ResetRevolution(itemId);
		RefreshRev(index);
	}

	/// <summary>
	/// The evolution page: the minion it becomes, each material of its recipe with the copies owned
	/// (a tap picks which copy goes, MINION_REV_CHANGE) and the diamond price. The button says what
	/// is missing, or asks MINION_REVOLUTION to evolve.
	/// </summary>
	void RefreshRev(int index)
	{
		BTMyDeckController deck = BTGameController.Instance.m_myDeckC;
		BT_DB.RevParam rev = BTDataManager.Instance.GetRevolutionMinionInfo(index);
		int[] materials = rev == null ? new int[0] : new int[] { rev.Material0, rev.Material1, rev.Material2, rev.Material3, rev.Material4 };
		bool isPrepared = true;
		for (int i = 0; i < _btnMaterials.Length; ++i)
		{
			int mtIndex = i < materials.Length ? materials[i] : -1;
			_btnMaterials[i].gameObject.SetActive(mtIndex != -1);
			if (mtIndex == -1)
				continue;

			int count = deck.GetIdsFromIndex(mtIndex).Count;
			isPrepared &= deck.GetRevMaterialIdFromIndex(mtIndex) != 0;
			_btnMaterials[i].GetComponent<Text>().text = string.Format("{0} {1} / 1", BTDataManager.Instance.GetLocalizedString(string.Format("m{0}", mtIndex)), count);
			_btnMaterials[i].onClick.RemoveAllListeners();
			_btnMaterials[i].onClick.AddListener(() =>
			{
				if (count > 0)
					PopupManager.Instance.Show(POPUP.MINION_REV_CHANGE, 0, mtIndex, () => RefreshRev(index));
			});
		}

		int revCost = Defs.COST_REVOLUTION[BTDataManager.Instance.GetMinionInfo(index).Rank];
		_tRevTo.text = rev == null ? string.Empty : BTDataManager.Instance.GetLocalizedString(string.Format("m{0}", rev.RevIndex));
		_tRevCost.text = string.Format("{0}", revCost);
		_btnRev.gameObject.SetActive(rev != null);
		_btnRev.onClick.RemoveAllListeners();
		_btnRev.onClick.AddListener(() =>
		{
			if (!isPrepared)
				PopupManager.Instance.Show(POPUP.COMMON, 0, (int)PopupCommon.DESC.NOT_ENOUGH_MATERIAL);
			else if (!BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND, revCost))
				PopupManager.Instance.Show(POPUP.COMMON, 0, (int)PopupCommon.DESC.NOT_ENOUGH_DIA);
			else
				PopupManager.Instance.Show(POPUP.MINION_REVOLUTION, 0, index);
		});
	}

	public void GoActive(UnityEngine.Events.UnityAction action)
	{
	}
}
