/*
 * Makes the attached button open the daily quest popup when tapped.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngameDailyQuest : MonoBehaviour {
	void Start()
	{
		Button btn = GetComponent<Button>();
		btn.onClick.RemoveAllListeners();
		btn.onClick.AddListener(()=>
		{
			PopupManager.Instance.Show(POPUP.DAILY_QUEST, 0, 0);
		});
	}
}
