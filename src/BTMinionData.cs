/// <summary>
/// Minion item. Enemy records are pooled and refilled with Reset, so the constructor goes through
/// Reset too.
/// </summary>
public class BTMinionData : BTItem
{
	public int _level;

	public BTMinionData(uint id, int index, int rank, int level, int reinforce, bool isOnDeck)
	{
		_reinforce = new BTSafeInt(reinforce);
		Reset(id, index, rank, level, reinforce, isOnDeck);
	}

	public void Reset(uint id, int index, int rank, int level, int reinforce, bool isOnDeck)
	{
		_id = id;
		_index = index;
		_rank = rank;
		_level = level;
		_reinforce.Assign(reinforce);
		_isOnDeck = isOnDeck;
	}
}
