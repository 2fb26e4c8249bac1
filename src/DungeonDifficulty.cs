/// <summary>
/// Dungeon difficulties 0..5 (Defs.MAX_DIFFICULTY_DUNGEON); STEP_4 is the highest.
/// </summary>
public enum DungeonDifficulty {
	STEP_4 = Defs.MAX_DIFFICULTY_DUNGEON - 1,
	MAX = Defs.MAX_DIFFICULTY_DUNGEON,
}
