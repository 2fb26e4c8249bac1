/// <summary>
/// Live state of one dungeon: open flag and its end time, and the cleared difficulty and step.
/// </summary>
public class BTDungeonData
{
	public int _index;
	public bool _isOpen;
	public double _endTime;
	public int _difficulty;
	public int _progress;

	public BTDungeonData(int index, bool isOpen, double endTime, int difficulty, int progress)
	{
		_index = index;
		_isOpen = isOpen;
		_endTime = endTime;
		_difficulty = difficulty;
		_progress = progress;
	}
}
