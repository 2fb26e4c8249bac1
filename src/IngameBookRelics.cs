/*
 * On start, wires its button to open the relic book popup with zero arguments.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngameBookRelics : MonoBehaviour {
	void Start()
	{
		Button btn = GetComponent<Button>();
		btn.onClick.RemoveAllListeners();
		btn.onClick.AddListener(()=>
		{
			PopupManager.Instance.Show(POPUP.BOOK_RELICS, 0, 0);
		});
	}
}
