/// <summary>
/// Messages of the common popup, as indices of its texts (PopupCommon.DESC).
/// </summary>
public enum COMMON_TYPE {
	NOMONEY = (int)PopupCommon.DESC.NOT_ENOUGH_DIA,
	LOAD_FAIL_INPUT = (int)PopupCommon.DESC.TOO_SHORT_LOAD_CODE,
	LOAD_FAIL_NA = (int)PopupCommon.DESC.NOT_EXIST_CODE,
	LOAD_FAIL_USED = (int)PopupCommon.DESC.ALREADY_USED_CODE,
	SERVER_FAIL = (int)PopupCommon.DESC.ERROR_LOAD_CODE,
	LOAD_SUCCESS_USED = (int)PopupCommon.DESC.WAIT_FOR_OVERWRITE_DATA,
}
