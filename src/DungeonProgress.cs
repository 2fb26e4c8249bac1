/// <summary>
/// Stages 0..9 inside a dungeon difficulty (Defs.MAX_SUB_DUNGEON).
/// </summary>
public enum DungeonProgress {
	PROGRESS_9 = Defs.MAX_SUB_DUNGEON - 1,
	MAX = Defs.MAX_SUB_DUNGEON,
}
