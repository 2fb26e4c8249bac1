/*
 * Badge shown only while the latest value sent under key 16000 is positive. It starts hidden and
 * asks the daily quest controller to notify, either at start if the controller is initialised or
 * later via Register.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngameDailyQuestBadge : BTValueReciever {

	Image _imgBadge;

	// Use this for initialization
	void Start () {
		_imgBadge = GetComponent<Image>();
		_imgBadge.color = Color.clear;
		BTValueChangeDetector.Instance.Regist(16000, this);

		if (BTGameController.IsInited ())
		{
			BTGameController.Instance.m_dailyQuestC.NotifyNewDailyQuest();
		}
	}

	public void Register()
	{
		BTGameController.Instance.m_dailyQuestC.NotifyNewDailyQuest();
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
