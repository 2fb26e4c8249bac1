using UnityEngine;

/// <summary>
/// The PVP screen: the league main panel with the player's league info, or the in-battle panel.
/// </summary>
public class BTPvp : MonoBehaviour
{
	public GameObject _goMain;
	public GameObject _goIngame;
	public PopupPvp _pvpInfo;

	public void ShowPvpMain()
	{
		_goMain.SetActive(true);
		_goIngame.SetActive(false);
		RefreshInfo();
	}

	/// <summary>
	/// The fight itself starts here, once the server has started it and spent the ticket.
	/// </summary>
	public void ShowPvpIngame()
	{
		_goMain.SetActive(false);
		_goIngame.SetActive(true);
		BTGameController.Instance.StartPVPBattle();
	}

	/// <summary>
	/// Rating, tickets and refill time, drawn by the info panel.
	/// </summary>
	public void RefreshInfo()
	{
		_pvpInfo.GoActive();
	}

	public void RefreshLeagueClose()
	{
		PopupManager.Instance.Show(POPUP.COMMON, 0, (int)PopupCommon.DESC.CLOSE_LEAGUE);
		RefreshInfo();
	}
}
