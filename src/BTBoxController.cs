using UnityEngine;

/// <summary>
/// Keeps the time of the next attendance reward, which the save stores.
/// </summary>
public class BTBoxController : MonoBehaviour
{
	double _timeAttendReward;

	public void Init()
	{
		_timeAttendReward = BTLocalUser.Instance.GetLoadedTimeAttendReward();
	}

	public double GetRewardAttendTime()
	{
		return _timeAttendReward;
	}
}
