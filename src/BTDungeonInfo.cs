/// <summary>
/// Dungeon state as loaded from the save, read once by BTDungeonController.Init.
/// </summary>
public class BTDungeonInfo
{
	public bool _isDoing;
	public double _time;
	public int _difficulty;
	public int _progress;

	public BTDungeonInfo(bool isDoing, double time, int difficulty, int progress)
	{
		_isDoing = isDoing;
		_time = time;
		_difficulty = difficulty;
		_progress = progress;
	}
}
