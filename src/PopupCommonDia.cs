/*
 * Asks the player to confirm a diamond spend. The PanelParam value is the cost, and its index
 * picks the message key "uiPopup_dia" plus a DESC number. Only GoActive(action) does any work:
 * confirm runs the caller's action and is disabled, with the cost in red, when diamonds fall
 * short.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PopupCommonDia : MonoBehaviour, IPopup
{
    public enum DESC
    {
        DO_REFRESH_SHOP = 0,

        DO_AUTO_QUEST_DIA,

        MAKE_PVP_TICKET_FULL,
        MAKE_DUNGEON_TICKET_FULL,

        MAKE_DUNGEON_SEARCH_FORCE,

        DO_WITHDRAW_MEDAL,

        BUY_MINION_BY_DIA,
        BUY_RELIC_BY_DIA,

        OPEN_MAGIC,

        MAX
    }

    public int _popupIndex;

    public Button _btnConfirm;
    public Text _desc;
    public Text _tCost;

    void Awake()
    {

    }

    public void GoActive()
    {
    }

    public void GoActive(UnityAction action)
    {
        PanelParam param = GetComponent<PanelParam>();
        uint cost = param.GetParam();
        int descIndex = param.GetParamIndex();
        _desc.text = BTDataManager.Instance.GetLocalizedString(string.Format("uiPopup_dia{0}", descIndex));

        _tCost.text = string.Format("{0}", cost);
        // The cost is checked against the player's diamonds.
        bool is_full_token = BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND, (int)cost);
        if (is_full_token)
        {
            _tCost.color = Color.white;
            _btnConfirm.interactable = true;
        }
        else
        {
            _tCost.color = Color.red;
            _btnConfirm.interactable = false;
        }

        _btnConfirm.gameObject.SetActive(true);
        // Old listeners are removed because the popup is reused, so confirm runs only the latest
        // action.
        _btnConfirm.onClick.RemoveAllListeners();
        _btnConfirm.onClick.AddListener(action);
    }
}
