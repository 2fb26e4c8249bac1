/// <summary>
/// One daily quest: its data and the kill progress per monster slot.
/// </summary>
public class DailyQuest
{
	public DailyQuestData _dqd;
	public int _progress0;
	public int _progress1;
	public int _progress2;
	public int _progress3;
	public bool _isDone;

	public DailyQuest()
	{
		_dqd = new DailyQuestData();
		Clean();
	}

	public DailyQuest(int mindex0, int mindex1, int mindex2, int mindex3,
	                  int num0, int num1, int num2, int num3,
	                  int rewardDia, int rewardGold, int rewardHonor,
	                  int progress0, int progress1, int progress2, int progress3,
	                  bool isDone)
	{
		_dqd = new DailyQuestData();
		_dqd._mindex0 = mindex0;
		_dqd._mindex1 = mindex1;
		_dqd._mindex2 = mindex2;
		_dqd._mindex3 = mindex3;
		_dqd._num0 = num0;
		_dqd._num1 = num1;
		_dqd._num2 = num2;
		_dqd._num3 = num3;
		_dqd._rewardDia = rewardDia;
		_dqd._rewardGold = rewardGold;
		_dqd._rewardHonor = rewardHonor;
		_progress0 = progress0;
		_progress1 = progress1;
		_progress2 = progress2;
		_progress3 = progress3;
		_isDone = isDone;
	}

	/// <summary>
	/// Empty slots get monster -1, so no kill ever matches them, and a target of 0, so they count
	/// as met.
	/// </summary>
	public void Clean()
	{
		_dqd._mindex0 = -1;
		_dqd._mindex1 = -1;
		_dqd._mindex2 = -1;
		_dqd._mindex3 = -1;
		_dqd._num0 = 0;
		_dqd._num1 = 0;
		_dqd._num2 = 0;
		_dqd._num3 = 0;
		_dqd._rewardDia = 0;
		_dqd._rewardGold = 0;
		_dqd._rewardHonor = 0;
		_progress0 = 0;
		_progress1 = 0;
		_progress2 = 0;
		_progress3 = 0;
		_isDone = false;
	}
}
