/// <summary>
/// Counts notifications until the next check, so a change flagged several times in one frame is
/// handled once.
/// </summary>
public class BTNotifier
{
	int _count;

	public void Notify()
	{
		_count++;
	}

	/// <summary>
	/// True if Notify ran since the last check; value is how many times. The count starts over.
	/// </summary>
	public bool Check(out int value)
	{
		value = _count;
		_count = 0;
		return value > 0;
	}
}
