using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Relic evolution (RELIC_REVOLUTION), the sibling of PopupMinionRev: index is the relic to
/// evolve. It shows it, the relic it becomes and the diamond price. The button pays through the
/// server after FIRST_STAGE50 (CallRevRelic), else spends locally; then
/// m_relicC.ResponseRevoluetion evolves the target and materials PanelRelicRev prepared.
/// </summary>
public class PopupRelicRev : MonoBehaviour, IPopup
{
	public Text _tNameFrom;
	public Text _tNameTo;
	public Image _imgIconFrom;
	public Image _imgIconTo;
	public Text _revCost;
	public Button _btnRevolution;

	public void GoActive()
	{
		int relicIndex = GetComponent<PanelParam>().GetParamIndex();
		int target = BTDataManager.Instance.GetRevolutionRelicInfo(relicIndex).RevIndex;
		int revCost = Defs.COST_REVOLUTION_RELIC[BTDataManager.Instance.GetRelicInfo(relicIndex).Rank];

		_tNameFrom.text = BTDataManager.Instance.GetLocalizedString(string.Format("r{0}", relicIndex));
		_tNameTo.text = BTDataManager.Instance.GetLocalizedString(string.Format("r{0}", target));
		_imgIconFrom.sprite = BTGameController.Instance.m_spriteProvider._iconRelics[relicIndex];
		_imgIconTo.sprite = BTGameController.Instance.m_spriteProvider._iconRelics[target];
		_revCost.text = string.Format("{0}", revCost);

		_btnRevolution.onClick.RemoveAllListeners();
		_btnRevolution.onClick.AddListener(() =>
		{
			if (BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50))
			{
				BTLambdaAPI.Instance.CallRevRelic(revCost, relicIndex);
			}
			else
			{
				BTLocalUser.Instance.SpendToken(TOKEN.DIAMOND, new BTDouble(revCost));
				BTGameController.Instance.m_relicC.ResponseRevoluetion(relicIndex);
			}
		});
	}

	public void GoActive(UnityEngine.Events.UnityAction action)
	{
	}
}
