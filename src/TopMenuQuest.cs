using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Top bar of the quest list: buys automation for the next quest in line, with gold or with
/// diamonds.
/// </summary>
public class TopMenuQuest : MonoBehaviour
{
	public Text m_TCostAuto;
	public Text m_TCostAutoDia;
	public Text m_TAutoName;
	public DisableButton m_disBtnAuto;
	public DisableButton m_disBtnAutoDia;

	void Awake()
	{
		m_disBtnAuto._btn.onClick.RemoveAllListeners();
		m_disBtnAuto._btn.onClick.AddListener(() =>
		{
			BTGameController.Instance.m_questC.ClickAutoStartQuest();
		});

		m_disBtnAutoDia._btn.onClick.RemoveAllListeners();
		m_disBtnAutoDia._btn.onClick.AddListener(() =>
		{
			BTGameController.Instance.m_questC.ClickAutoDiaStartQuest();
		});
	}

	/// <summary>
	/// Names the quest the next purchase automates; past the last quest the name is cleared.
	/// </summary>
	public void ChangeAutoIndex(int index)
	{
		if (index < BTDataManager.Instance.GetQuestsNum())
		{
			m_TAutoName.text = BTDataManager.Instance.GetLocalizedString(string.Format("q{0}", index));
		}
		else
		{
			m_TAutoName.text = string.Empty;
		}
	}

	public void DisButton(bool isOn)
	{
		m_disBtnAuto.Interactable(isOn);
	}

	public void DisDiaButton(bool isOn)
	{
		m_disBtnAutoDia.Interactable(isOn);
	}
}
