/*
 * Shows the player's PvP rating, current tickets against the cap, and the time until the next
 * ticket. The match button's handler is attached once in Awake, while GoActive refreshes the texts
 * each time it runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupPvp : MonoBehaviour, IPopup
{
    public Button _btnMatch;
    public Text _tRating;
    public Text _tTickets;
    public Text _tRemainTime;

	void Awake()
	{
		_btnMatch.onClick.RemoveAllListeners();
		_btnMatch.onClick.AddListener(() => 
		{
            // The controller is read at click time, so the ticket check uses the current count and
            // not the one shown when the popup opened.
            BTPVPController pvpC = BTGameController.Instance.m_pvpC;
            // With no ticket left the button offers to refill the tickets for diamonds instead.
            if (pvpC._tickets <= 0)
            {
                // The refill cost comes from Defs, and MakePvpTicketFull is handed to the diamond
                // popup as its callback.
                PopupManager.Instance.Show(POPUP.COMMON_DIAMOND, (uint)Defs.COST_MAKE_PVP_TICKET_FULL, (int)PopupCommonDia.DESC.MAKE_PVP_TICKET_FULL, pvpC.MakePvpTicketFull);
                return;
            }
            PopupManager.Instance.Show(POPUP.PVP_MATCH, 0u, 0);
		});
	}

	public void GoActive(){
        _tRating.text = string.Format("{0}", BTGameController.Instance.m_pvpC._rating);
        // The ticket cap is Defs.NUM_PVP_TICKET, shown as e.g. "3/5".
        _tTickets.text = string.Format("{0}/{1}", BTGameController.Instance.m_pvpC._tickets, Defs.NUM_PVP_TICKET);

        int remainTime = BTGameController.Instance.m_pvpC.GetTicketRemainTime();
        // A remaining time of zero blanks the countdown. Any other value is shown in
        // hours-minutes-seconds form.
        if(remainTime == 0)
        {
            _tRemainTime.text = string.Empty;
        }
        else
        {
            _tRemainTime.text = string.Format("{0}", BTFormatter.GetFormatedTimeHMS(remainTime));
        }                
	}

    public void GoActive(UnityEngine.Events.UnityAction action)
    {        
    }	
}
