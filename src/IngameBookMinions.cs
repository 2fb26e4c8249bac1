/*
 * On start, wires its button to open the minion book popup with zero arguments.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngameBookMinions : MonoBehaviour {
	void Start()
	{
		Button btn = GetComponent<Button>();
		btn.onClick.RemoveAllListeners();
		btn.onClick.AddListener(()=>
		{
			PopupManager.Instance.Show(POPUP.BOOK_MINIONS, 0, 0);
		});
	}
}
