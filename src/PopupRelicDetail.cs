using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Detail of one relic: param is the owned relic's id (0 for a relic shown from the shop), index is
/// the relic index. Its PanelRelicRev shows the evolution of an owned relic or the shop recipe.
/// </summary>
public class PopupRelicDetail : MonoBehaviour, IPopup
{
	public Image _imgRelic;
	public Text _tName;
	public Text _tReinforce;
	public Text _tDesc;
	public PanelRelicRev _panelRelicRev;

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

		// The effect at this level, as EquipGearUI shows it.
		BT_DB.RelicParam relicInfo = BTDataManager.Instance.GetRelicInfo(index);
		string name = BTDataManager.Instance.GetLocalizedString("re" + relicInfo.Effect.ToString());
		int effectValue = relicInfo.EffectV + relicInfo.EffectUp * lv;
		_tDesc.text = string.Format("<color=#FFFFFFFF>{0}:</color> {1}%", name, BTGameController.Instance.m_relicC.GetDisplayEffectValue((Defs.RELIC_EFFECT)relicInfo.Effect, effectValue));

		_panelRelicRev.RefreshDisplay(itemId == 0);
	}

	public void GoActive(UnityEngine.Events.UnityAction action)
	{
	}
}
