/// <summary>
/// Tutorial flags, indexing BTLocalUser's 22 flags in the order the game shows them. The save
/// files store all 22; the slots without a name are kept free.
/// </summary>
public enum TUTORIAL_INDEX {
	FIRST_GAME_START = 0,
	FIRST_PRESS_QUEST_OPEN,
	FIRST_PRESS_QUEST_START,
	FIRST_STAGE50,

	MAX = 22,
	END = MAX,
	__MAX__ = MAX,
}
