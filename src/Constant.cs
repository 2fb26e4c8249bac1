/// <summary>
/// Shop constants.
/// </summary>
public class Constant {
	public enum SHOP_ITEMS {
		/// <summary>
		/// Number of purchase counters (BTLocalUser.GetNumBuyShopItems).
		/// </summary>
		MAX = 42,
	}
}
