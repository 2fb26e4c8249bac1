using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD button of the rebirth level: opens its detail (LEV_REBIRTH).
/// </summary>
public class IngameRebirthLevel : MonoBehaviour {
	void Start()
	{
		Button btn = GetComponent<Button>();
		btn.onClick.RemoveAllListeners();
		btn.onClick.AddListener(()=>
		{
			PopupManager.Instance.Show(POPUP.LEV_REBIRTH, 0, 0);
		});
	}
}
