/*
 * Keypad key for coupon entry: on click it sends a backspace, a reset or its own character to the
 * coupon controller, then raises a coupon value change signal so listeners refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class BTCouponButton : MonoBehaviour {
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
				BTGameController.Instance.m_couponC.BackSpace();
			}
			else if(_isResetKey)
			{
				BTGameController.Instance.m_couponC.Reset();
			}
			else
			{
				BTGameController.Instance.m_couponC.AppendChar(_ch);
			}
			// GAME_VALUE.COUPON is signalled with 0 after every key press.
			BTValueChangeDetector.Instance.Detect_Value_Int((int)GAME_VALUE.COUPON, 0);
		});

	}
}
