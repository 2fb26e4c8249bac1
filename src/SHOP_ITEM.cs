/// <summary>
/// Shop items by their purchase counter (BTLocalUser.GetNumBuyShopItem index).
/// </summary>
public enum SHOP_ITEM {
	_4_STAGESKIP = 4,
}
