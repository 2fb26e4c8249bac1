/// <summary>
/// Kind of a shop list entry, stored in the save files.
/// </summary>
public enum TYPE_SHOP_ITEM {
	NORMAL = 0,
}
