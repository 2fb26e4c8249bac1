using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Buys a locked gear slot (RELIC_SLOT_BUY): index is its Defs.GEAR_INDEX. It shows the diamond
/// price; the bought slot is open for a relic of that gear.
/// </summary>
public class PopupRelicSlotPurchase : MonoBehaviour, IPopup
{
	public CenterTokenNumber _tokenCost;
	public Button _btnBuy;

	public void GoActive()
	{
		int gear = GetComponent<PanelParam>().GetParamIndex();
		_tokenCost.Reset(TOKEN.DIAMOND, Defs.DIA_ONE_RELIC_DECK);

		_btnBuy.onClick.RemoveAllListeners();
		_btnBuy.onClick.AddListener(() =>
		{
			BTItemController.SpendDia(Defs.DIA_ONE_RELIC_DECK, () =>
			{
				BTLocalUser.Instance.AssignGearRelic(gear, STATUS_GEAR.OPEN, 0);
				PopupManager.Instance.ClosePopupIfAlive(POPUP.RELIC_SLOT_BUY);
				BTGameController.Instance.m_relicC.ReloadMainTableV();
				BTLocalUser.Instance.SaveMB();
			});
		});
	}

	public void GoActive(UnityEngine.Events.UnityAction action)
	{
	}
}
