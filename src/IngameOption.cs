/*
 * On start, wires its button to open the options popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngameOption : MonoBehaviour {
	void Start()
	{
		Button btn = GetComponent<Button>();
		btn.onClick.RemoveAllListeners();
		btn.onClick.AddListener(()=>
		{
			PopupManager.Instance.Show(POPUP.OPTION, 0, 0);
		});
	}
}
