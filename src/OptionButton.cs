using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button of the option popup: opens the popup it names (OPTION_INFO, OPTION_LANGUAGE,
/// OPTION_COUPON, SAVE, LOAD, PRIVACY_POPUP).
/// </summary>
public class OptionButton : MonoBehaviour {
	public POPUP _popup;

	void Start()
	{
		Button btn = GetComponent<Button>();
		btn.onClick.RemoveAllListeners();
		btn.onClick.AddListener(()=>
		{
			PopupManager.Instance.Show(_popup, 0, 0);
		});
	}
}
