/// <summary>
/// Failures reported with the common popup; the number is the popup text index.
/// </summary>
public enum ENUM_FUNTION {
	_63_CANNOT_SAVE_USER_DATA = 63,
}
