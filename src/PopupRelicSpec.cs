using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Spec of one relic (RELIC_SPEC): index is the relic index. It shows the relic, its rank, name
/// and its effect at level 0, as a gear slot shows an equipped one.
/// </summary>
public class PopupRelicSpec : MonoBehaviour, IPopup
{
	public Image _imgRelic;
	public Image _imgRank;
	public Text _tName;
	public Text _tDesc;

	public void GoActive()
	{
		int index = GetComponent<PanelParam>().GetParamIndex();
		BT_DB.RelicParam relicInfo = BTDataManager.Instance.GetRelicInfo(index);

		_imgRelic.sprite = BTGameController.Instance.m_spriteProvider._iconRelics[index];
		_imgRank.sprite = BTGameController.Instance.m_spriteProvider._iconRanks[relicInfo.Rank];
		_tName.text = BTDataManager.Instance.GetLocalizedString(string.Format("r{0}", index));
		_tDesc.text = BTGameController.Instance.m_relicC.GetEffectDesc(index, 0);
	}

	public void GoActive(UnityEngine.Events.UnityAction action)
	{
	}
}
