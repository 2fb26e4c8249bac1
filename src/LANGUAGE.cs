/// <summary>
/// Text language, kept in PlayerPrefs "lang"; NONE means none chosen yet.
/// </summary>
public enum LANGUAGE {
	NONE = -1,
	ENGLISH = 0,
	KOREA,
	JAPAN,
	CHINA_TRAD,
}
