/// <summary>
/// What a daily quest asks and gives: up to four monsters with kill targets, and its rewards.
/// </summary>
public class DailyQuestData
{
	public int _mindex0;
	public int _mindex1;
	public int _mindex2;
	public int _mindex3;
	public int _num0;
	public int _num1;
	public int _num2;
	public int _num3;
	public int _rewardDia;
	public int _rewardGold;
	public int _rewardHonor;
}
