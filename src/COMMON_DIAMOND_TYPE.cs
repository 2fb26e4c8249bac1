/// <summary>
/// Messages of the diamond popup, as indices of its texts (PopupCommonDia.DESC).
/// </summary>
public enum COMMON_DIAMOND_TYPE {
	MAGICCLEAR = (int)PopupCommonDia.DESC.OPEN_MAGIC,
}
