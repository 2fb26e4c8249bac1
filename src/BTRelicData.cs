/// <summary>
/// Relic item; its level is the reinforce value.
/// </summary>
public class BTRelicData : BTItem
{
	public BTRelicData(uint id, int index, int rank, int reinforce, bool isOnDeck)
	{
		_id = id;
		_index = index;
		_rank = rank;
		_reinforce = new BTSafeInt(reinforce);
		_isOnDeck = isOnDeck;
	}
}
