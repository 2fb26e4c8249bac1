using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One minion of the book; a tap opens its spec.
/// </summary>
public class CellPartBookMinion : MonoBehaviour
{
	public Image _imgMinion;
	public Button _btn;

	public void SetItem(int index)
	{
		gameObject.SetActive(true);
		_imgMinion.sprite = BTGameController.Instance.m_spriteProvider._iconMinions[index];

		_btn.onClick.RemoveAllListeners();
		_btn.onClick.AddListener(() =>
		{
			PopupManager.Instance.Show(POPUP.MINION_SPEC, 0, index);
		});
	}

	public void Clear()
	{
		gameObject.SetActive(false);
	}
}
