/*
 * Mail badge that turns white when a positive count arrives under key 11000 and clear otherwise;
 * it requests the mail count at start if the controller is initialised, or later through Register.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngameMailBadge : BTValueReciever {

	Image _imgBadge;

	// Use this for initialization
	void Start () {
		_imgBadge = GetComponent<Image>();

		BTValueChangeDetector.Instance.Regist(11000, this);

		if (BTGameController.IsInited ())
		{
			BTGameController.Instance.m_mailC.NotifyMailNum();
		}
	}

	public void Register()
	{
		BTGameController.Instance.m_mailC.NotifyMailNum();
	}

	public override void Notify (int value)
	{
		if(value > 0)
		{
			_imgBadge.color = Color.white;
		}
		else
		{
			_imgBadge.color = Color.clear;
		}
	}
}
