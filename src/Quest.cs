/*
 * Plain data holders: a PvP enemy's index and level, and a quest's open and auto flags with its
 * level stored in a BTSafeInt.
 */
using UnityEngine;

public class PvpEnemyData
{
	public int _index;
	public int _level;
	public PvpEnemyData(int index, int level)
	{
		_index = index;
		_level = level;
	}
}
public class QuestData
{
	public int _index;
	public bool _isOpened; 
	public bool _isAuto;

	public BTSafeInt _level;

	public QuestData(int index, bool isOpen = false, bool isAuto = false, int lev = 0)
	{
		_index 		= index;
		_isOpened 	= isOpen;
		_isAuto 	= isAuto;
		_level 		= new BTSafeInt(lev);
	}
	public void LevelUp(int add)
	{
		_level += add;
	}
	public int GetLevelDisplay()
	{
		// The stored level is zero-based, so a quest built with the default lev of 0 shows as
		// level 1.
		return _level.GetValue() + 1;
	}
}
