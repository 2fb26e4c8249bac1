/// <summary>
/// Currencies, tickets and materials. 0..13 index BTLocalUser's 14 token slots, in the order the
/// save files store them (gold, medal, dia, honor, trophy, the four tickets, five materials).
/// </summary>
public enum TOKEN {
	/// <summary>
	/// No reward (mail); outside the slots.
	/// </summary>
	NONE = -1,

	GOLD = 0,
	MEDAL,
	DIAMOND,
	HONOR,
	TROPHY,

	DUNGEON_TICKET,
	MINION_TICKET,
	RELIC_TICKET,
	PVP_TICKET,

	MATERIAL_0,
	MATERIAL_1,
	MATERIAL_2,
	MATERIAL_3,
	MATERIAL_4,

	/// <summary>
	/// Reward of dungeon 0; dungeon n rewards SURVIVE_TICKET + n, the material of that dungeon.
	/// </summary>
	SURVIVE_TICKET = MATERIAL_0,
}
