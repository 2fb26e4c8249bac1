/// <summary>
/// Buff percentages summed over the deck minions.
/// </summary>
public class BuffMinion
{
	public int _buffStageSkip;
	public int _buffSpeed5;
	public int _buffOfflineSpeedUp;
}
