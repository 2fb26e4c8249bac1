using UnityEngine;
using UnityEngine.UI;

public class IngameGoldDesc : MonoBehaviour {
	void Start()
	{
		Button btn = GetComponent<Button>();
		btn.onClick.RemoveAllListeners();
		btn.onClick.AddListener(()=>
		{
			// The common popup with parameter 62.
			PopupManager.Instance.Show(POPUP.COMMON, 0, 62);
		});
	}
}
