using UnityEngine;
using UnityEngine.UI;

public class IngameGoldDesc : MonoBehaviour {
	void Start()
	{
		Button btn = GetComponent<Button>();
		btn.onClick.RemoveAllListeners();
		btn.onClick.AddListener(()=>
		{
			// The common popup that explains large gold numbers.
			PopupManager.Instance.Show(POPUP.COMMON, 0, (int)PopupCommon.DESC.DESC_GOLD_NUMBER);
		});
	}
}
