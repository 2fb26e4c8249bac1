/// <summary>
/// Capacity levels, indexing BTLocalUser's 3 sub-token slots.
/// </summary>
public enum SUB_TOKEN {
	DECK_MINION = 0,
	INVEN_MINION,
	INVEN_RELIC,
}
