using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Buys one more slot (SLOT_BUY): index is the SUB_TOKEN whose place grows. It shows the size now
/// and after and the diamond price; at the last level only the size is shown.
/// </summary>
public class PopupSlotPurchase : MonoBehaviour, IPopup
{
	// By SUB_TOKEN: DECK_MINION, INVEN_MINION, INVEN_RELIC.
	static readonly int[] COST = { Defs.DIA_ONE_MINION_DECK, Defs.DIA_ONE_MINION_INVEN, Defs.DIA_ONE_RELIC_INVEN };
	static readonly int[] MAX_LEVEL = { Defs.MAX_LEVEL_MINION_DECK, Defs.MAX_LEVEL_MINION_INVEN, Defs.MAX_LEVEL_RELIC_INVEN };
	static readonly int[] UNIT = { 1, Defs.UNIT_ADD_INVEN_MINION, Defs.UNIT_ADD_INVEN_RELIC };

	public Text _tSize;
	public CenterTokenNumber _tokenCost;
	public Button _btnBuy;

	public void GoActive()
	{
		SUB_TOKEN subToken = (SUB_TOKEN)GetComponent<PanelParam>().GetParamIndex();
		int i = (int)subToken;
		int size = BTLocalUser.Instance.GetSize(subToken);
		bool isMax = BTLocalUser.Instance.GetSubToken(subToken) >= MAX_LEVEL[i];

		_tSize.text = isMax ? string.Format("{0}", size) : string.Format("{0} → {1}", size, size + UNIT[i]);
		_tokenCost.Reset(TOKEN.DIAMOND, COST[i]);
		_btnBuy.gameObject.SetActive(!isMax);

		_btnBuy.onClick.RemoveAllListeners();
		_btnBuy.onClick.AddListener(() =>
		{
			BTItemController.SpendDia(COST[i], () =>
			{
				BTLocalUser.Instance.AddSubToken(subToken);
				PopupManager.Instance.ClosePopupIfAlive(POPUP.SLOT_BUY);
				BTLocalUser.Instance.SaveMB();
			});
		});
	}

	public void GoActive(UnityEngine.Events.UnityAction action)
	{
	}
}
