using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The league page's button to the past seasons' top 100 (OLD_LEAGUE_TOP100).
/// </summary>
public class BtnOldTop100 : MonoBehaviour
{
	void Start()
	{
		Button btn = GetComponent<Button>();
		btn.onClick.RemoveAllListeners();
		btn.onClick.AddListener(() =>
		{
			PopupManager.Instance.Show(POPUP.OLD_LEAGUE_TOP100, 0, 0);
		});
	}
}
