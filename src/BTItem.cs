/// <summary>
/// One owned item (minion or relic), kept by BTItemController in a dictionary keyed by its unique id.
/// </summary>
public class BTItem
{
	protected uint _id;
	public int _index;
	public int _rank;
	public BTSafeInt _reinforce;
	public bool _isOnDeck;

	public uint GetId()
	{
		return _id;
	}
}
