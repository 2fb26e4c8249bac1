/*
 * Holds one magic entry's saved state: index, unlock flag, zero-based level, deck slot and a time
 * value. Each setter changes one field, and a deck slot of -1 means it is off the deck.
 */
using UnityEngine;

public class BTMagicData
{
	public int _index;
	public bool _isOpened;
	public int _level;
	public int _deckNum;
	public int _time;
	
	public BTMagicData(int index, bool isOpened, int level, int deckNum, int time)
	{
		_index = index;
		_isOpened = isOpened;
		_level = level;
		_deckNum = deckNum;
		_time = time;
	}

	public void Open()
	{
		_isOpened = true;
	}

	public void LevelUp()
	{
		_level = _level + 1;
	}

	public void SetDeck(int indexNum)
	{
		_deckNum = indexNum;
	}

	public int GetDisplayLevel()
	{
		return _level + 1;
	}
	
	public void SetDeckOff()
	{
		_deckNum = -1;
	}
}
