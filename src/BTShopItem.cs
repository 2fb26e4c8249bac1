/// <summary>
/// One shop slot: the minion or relic index on sale and its kind.
/// </summary>
public class BTShopItem
{
	public int _index;
	public TYPE_SHOP_ITEM _type;

	public BTShopItem(int index, TYPE_SHOP_ITEM type)
	{
		_index = index;
		_type = type;
	}
}
