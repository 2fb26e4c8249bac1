using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Detail of one relic: param is the owned relic's id (0 for a relic shown from the shop), index is
/// the relic index. Its PanelRelicRev shows the evolution of an owned relic or the shop recipe; an
/// owned relic can be sold.
/// </summary>
public class PopupRelicDetail : MonoBehaviour, IPopup
{
	public Image _imgRelic;
	public Text _tName;
	public Text _tReinforce;
	public Text _tDesc;
	public PanelRelicRev _panelRelicRev;
	public Button _btnSell;

	public void GoActive()
	{
		PanelParam param = GetComponent<PanelParam>();
		uint itemId = param.GetParam();
		int index = param.GetParamIndex();

		int lv = 0;
		if (itemId != 0)
		{
			lv = BTGameController.Instance.m_relicC.GetData(itemId)._reinforce.GetValue();
		}

		_imgRelic.sprite = BTGameController.Instance.m_spriteProvider._iconRelics[index];
		_tName.text = BTDataManager.Instance.GetLocalizedString(string.Format("r{0}", index));
		if (lv > 0)
			_tReinforce.text = string.Format("+{0}", lv);
		else
			_tReinforce.text = string.Empty;

		_tDesc.text = BTGameController.Instance.m_relicC.GetEffectDesc(index, lv);

		_panelRelicRev.RefreshDisplay(itemId == 0);

		_btnSell.gameObject.SetActive(itemId != 0);
		_btnSell.onClick.RemoveAllListeners();
		_btnSell.onClick.AddListener(() =>
		{
			PopupManager.Instance.Show(POPUP.SELL_RELIC, (uint)PopupCommon.TYPE.YES_NO, (int)PopupCommon.DESC.REALLY_SELL_RELIC, () =>
			{
				BTGameController.Instance.m_relicC.SellItem(itemId);
			});
		});
	}

	public void GoActive(UnityEngine.Events.UnityAction action)
	{
	}
}
