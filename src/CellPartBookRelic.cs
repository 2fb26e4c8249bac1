using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One relic of the book with its rank badge; a tap opens its spec.
/// </summary>
public class CellPartBookRelic : MonoBehaviour
{
	public Image _imgRelic;
	public Image _imgRank;
	public Button _btn;

	public void SetItem(int index)
	{
		gameObject.SetActive(true);
		BT_DB.RelicParam relic = BTDataManager.Instance.GetRelicInfo(index);
		_imgRelic.sprite = BTGameController.Instance.m_spriteProvider._iconRelics[index];
		_imgRank.sprite = BTGameController.Instance.m_spriteProvider._iconRanks[relic.Rank];

		_btn.onClick.RemoveAllListeners();
		_btn.onClick.AddListener(() =>
		{
			PopupManager.Instance.Show(POPUP.RELIC_SPEC, 0, index);
		});
	}

	public void Clear()
	{
		gameObject.SetActive(false);
	}
}
