/// <summary>
/// Shop numbers as int constants, so that they go straight into int parameters: the timed shop
/// effects (BTShopController timer slots 121..124) under their several names, and the number of
/// purchase counters.
/// </summary>
public static class SHOP_ITEM_INDEX {
	public const int SPEED2 = 121;
	public const int TIME_RUN2_MIN60 = SPEED2;
	public const int POWERUP = 122;
	public const int POWERUP10_MIN60 = POWERUP;
	public const int GET_GOLD = 123;
	/// <summary>
	/// The save code of version 3 keeps it where the get-gold time is read back.
	/// </summary>
	public const int OPEN_DUNGEON = GET_GOLD;

	public const int __SIZE = 42;
}
