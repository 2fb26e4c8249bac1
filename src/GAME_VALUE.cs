/// <summary>
/// Channels of BTValueChangeDetector for values typed on the keypads, and for the tokens gained
/// (GET_TOKEN + (int)TOKEN, with the amount gained as text).
/// </summary>
public enum GAME_VALUE {
	COUPON = 10000,
	USER_LOAD_CODE = 13000,
	GET_TOKEN = 14000,
	GET_GOLD = GET_TOKEN + (int)TOKEN.GOLD,
	GET_MEDAL = GET_TOKEN + (int)TOKEN.MEDAL,
	GET_DIAMOND = GET_TOKEN + (int)TOKEN.DIAMOND,
	GET_HONOR = GET_TOKEN + (int)TOKEN.HONOR,
}
