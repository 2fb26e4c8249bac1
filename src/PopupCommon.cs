/*
 * Shows a message popup whose text and buttons come from the PanelParam on the same object. The
 * param value picks a TYPE layout. The param index picks a DESC entry, whose number forms the
 * localization key "uiPopup" plus that number. GoActive() sets up buttons only for ONLY_CONFIRM,
 * where confirm closes the top popup. GoActive(action) handles YES_NO and ONLY_CONFIRM, binding
 * confirm to the caller's action.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PopupCommon : MonoBehaviour, IPopup
{
    /// <summary>
    /// The key is built from each member's integer value, so the order matters: NOT_ENOUGH_DIA
    /// gives "uiPopup0" and NOT_ENOUGH_MEDAL gives "uiPopup1". Inserting a member shifts the key of
    /// every member after it.
    /// </summary>
    public enum DESC
    {
        NOT_ENOUGH_DIA = 0,
        NOT_ENOUGH_MEDAL,
        NOT_ENOUGH_MATERIAL,
        NOT_SELECT_ANY_MAGIC,
        NO_EMPTY_MINION_SLOT,
        NO_EMPTY_RELIC_SLOT,
        WILL_YOU_SEE_ADS_AND_REFRESH_SHOP,
        FULL_DECK_MINION,
        FULL_DECK_RELIC,
        FULL_INVEN_MINION,
        FULL_INVEN_RELIC,
        WILL_YOU_SEE_ADS_AND_GET_DIA,
        WILL_YOU_FINISH_PVP,
        WILL_YOU_FINISH_DUNGION,
        CONNECTLESS_NETWORK,
        CONNECTLESS_NETWORK_BUT_PVP_VICTORY,
        CANNOT_MATCH_PVP,
        DONT_USE_0,
        DONT_USE_1,
        CHECK_SETTING_IF_NOT_AVAILABLE_IAP,
        LOCK_RELIC_SLOT,
        CLOSE_LEAGUE,
        ERROR_BUY_PRODUCT_ID,
        ERROR_BUY_NOT_INITIALIZED,
        ERROR_BUY_EXCEPTION_DURING_BUY,
        ERROR_PURCHASE_EXISTING_PENDING,
        ERROR_PURCHASE_PAYMENT_DECLINED,
        ERROR_PURCHASE_PRODUCT_UNAVAILABLE,
        ERROR_PURCHASE_PURCHASING_UNAVAILABLE,
        ERROR_PURCHASE_SIGNATURE_INVALID,
        ERROR_PURCHASE_USER_CANCEL,
        ERROR_PURCHASE_UNKNOWN,
        ERROR_PURCHASE_INIT_NO_PRODUCTS_AVAILABLE,
        ERROR_PURCHASE_INIT_UNAVAILABLE,
        ERROR_PURCHASE_INIT_UNKNOWN,

        PVP_NOT_ALLOW_UNTIL_ONE_REBIRTH,
        NOT_ALLOW_UNTIL_ONE_REBIRTH,
        RELIC_NOT_ALLOW_UNTIL_ONE_REBIRTH,
        MAGIC_NOT_ALLOW_UNTIL_ONE_REBIRTH,

        NOT_ENOUGH_STAGE,

        UNKNOWN_SERVER_ERROR,

        NOT_ALLOW_SHOP_BEFORE_STAGE50,
        REALLY_SELL_MINION,
        REALLY_SELL_RELIC,

        YOU_OPEN_ALL_DUNGEON,

        NOT_ALLOW_SHOP_DURING_BETA,

        AWS_TIMEOUT,
        AWS_UNKNOWN_ERROR,

        NOT_AUTH_GOOGLE,
        NOT_AUTH_IOS,

        NOT_ALLOW_FUNC_UNTIL_STAGE50,

        REWARD_DIA_700,

        SAVE_ERROR_0,
        SAVE_ERROR_1,

        TOO_SHORT_LOAD_CODE,
        NOT_EXIST_CODE,
        ALREADY_USED_CODE,
        ERROR_LOAD_CODE,
        WAIT_FOR_OVERWRITE_DATA,

        CLOSE_LEAGUE_YOU_CAN_PVP_BUT_NOT_RECORD,

        REINFORCE_ZERO,

        NOT_ENOUGH_HONOR,

        DESC_GOLD_NUMBER,

        FAIL_SAVE,

        YOU_BLOCK,
        SERVER_SYNC,
        ARE_YOU_SURE,

        MAX
    }

    /// <summary>
    /// Compared by number against the param value, so ONLY_CONFIRM is 0 and YES_NO is 1.
    /// </summary>
    public enum TYPE
    {
        ONLY_CONFIRM = 0,
        YES_NO,
        MAX
    }

    public int _popupIndex;

    public Button _btnConfirm;
    public Button _btnCancel;
    public Text _desc;

    void Awake()
    {

    }

    public void GoActive()
    {
        PanelParam param = GetComponent<PanelParam>();
        uint type = param.GetParam();
        int descIndex = param.GetParamIndex();
        // DONT_USE_0 (17) is swapped for CONNECTLESS_NETWORK (14), so the text is read from
        // "uiPopup14".
        if (descIndex == (int)DESC.DONT_USE_0)
        {
            descIndex = (int)DESC.CONNECTLESS_NETWORK;
        }
        _desc.text = BTDataManager.Instance.GetLocalizedString(string.Format("uiPopup{0}", descIndex));

        if (type == (int)TYPE.ONLY_CONFIRM)
        {
            _btnConfirm.gameObject.SetActive(true);
            _btnCancel.gameObject.SetActive(false);

            // The popup object is reused, so old confirm listeners are removed before the close
            // handler is added.
            _btnConfirm.onClick.RemoveAllListeners();
            _btnConfirm.onClick.AddListener(() =>
            {
                PopupManager.Instance.CloseLastPopup();
            });
        }
    }

    public void GoActive(UnityAction action)
    {
        PanelParam param = GetComponent<PanelParam>();
        uint type = param.GetParam();
        int descIndex = param.GetParamIndex();
        // Unlike GoActive(), this overload uses the index as given, with no DONT_USE_0
        // substitution.
        _desc.text = BTDataManager.Instance.GetLocalizedString(string.Format("uiPopup{0}", descIndex));

        if (type == (uint)TYPE.YES_NO)
        {
            // The cancel button is shown, but only the confirm button is rebound here.
            _btnConfirm.gameObject.SetActive(true);
            _btnCancel.gameObject.SetActive(true);

            _btnConfirm.onClick.RemoveAllListeners();
            _btnConfirm.onClick.AddListener(action);
        }
        else if (type == (int)TYPE.ONLY_CONFIRM)
        {
            _btnConfirm.gameObject.SetActive(true);
            _btnCancel.gameObject.SetActive(false);

            _btnConfirm.onClick.RemoveAllListeners();
            _btnConfirm.onClick.AddListener(action);
        }
    }
}
