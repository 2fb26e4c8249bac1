/// <summary>
/// Channels of BTValueChangeDetector for values typed on the keypads.
/// </summary>
public enum GAME_VALUE {
	COUPON = 10000,
	USER_LOAD_CODE = 13000,
}
