/*
 * Keypad key for a load code, routed to the controller's Load_ methods and followed by a
 * user-load-code change signal; if both flags are set, backspace wins because it is checked first.
 */
using UnityEngine;
using UnityEngine.UI;

public class BTLoadButton : MonoBehaviour {
	public char _ch;
	public bool _isBackKey;
	public bool _isResetKey;
	void Start()
	{
		Button btn = GetComponent<Button>();
		btn.onClick.RemoveAllListeners();
		btn.onClick.AddListener(() => {
			if(_isBackKey)
			{
				BTGameController.Instance.m_couponC.Load_BackSpace();
			}
			else if(_isResetKey)
			{
				BTGameController.Instance.m_couponC.Load_Reset();
			}
			else
			{
				BTGameController.Instance.m_couponC.Load_AppendChar(_ch);
			}
			// Same signal as the coupon keypad, but on the USER_LOAD_CODE key.
			BTValueChangeDetector.Instance.Detect_Value_Int((int)GAME_VALUE.USER_LOAD_CODE, 0);
		});
		
	}
}
