/// <summary>
/// Minion and relic ranks 0..7 (Defs.MAX_RANK_MINION); LEGEND is the top one.
/// </summary>
public enum RANK {
	LEGEND = Defs.MAX_RANK_MINION - 1,
}
