using UnityEngine;

/// <summary>
/// Keeps the time of the last attendance reward, which the save stores, and grants the reward on
/// the first start of each day.
/// </summary>
public class BTBoxController : MonoBehaviour
{
	private const int REWARD_DIA_ATTEND = 10;

	double _timeAttendReward;

	public void Init()
	{
		_timeAttendReward = BTLocalUser.Instance.GetLoadedTimeAttendReward();
	}

	public double GetRewardAttendTime()
	{
		return _timeAttendReward;
	}

	/// <summary>
	/// Once a local calendar day: diamonds (through the server after FIRST_STAGE50, as mail
	/// rewards are) and FX_DAILY_REWARD with their number; the time is saved at once.
	/// </summary>
	public void CheckAttendReward()
	{
		System.DateTime lastDay = System.DateTimeOffset.FromUnixTimeSeconds((long)_timeAttendReward).LocalDateTime.Date;
		if (lastDay >= System.DateTime.Now.Date)
			return;

		_timeAttendReward = Formula.GetUnixTimeStampUTC();
		if (BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50))
			BTLambdaAPI.Instance.CallAddDia(REWARD_DIA_ATTEND);
		else
			BTLocalUser.Instance.AddToken(TOKEN.DIAMOND, new BTDouble(REWARD_DIA_ATTEND));

		PopupManager.Instance.Show(POPUP.FX_DAILY_REWARD, 0, REWARD_DIA_ATTEND);
		BTLocalUser.Instance.SaveMB();
	}
}
