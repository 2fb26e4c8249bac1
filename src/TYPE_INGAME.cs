/// <summary>
/// What the battlefield is playing: the floors, a PVP match or a dungeon.
/// </summary>
public enum TYPE_INGAME {
	NORMAL = 0,
	PVP,
	DUNGEON,
}
