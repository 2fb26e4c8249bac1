using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Analytics wrapper. Analytics is an outside service that is not rebuilt here: each event is
/// recorded in _events and printed.
/// </summary>
public class CBAnalytics {
	private static CBAnalytics instance;

	public List<string> _events = new List<string>();

	public static CBAnalytics Instance {
		get {
			if (instance == null) {
				instance = new CBAnalytics();
			}
			return instance;
		}
	}

	public void EventLeagueEnter() {
		Send("LeagueEnter");
	}

	public void EventLeagueMatch() {
		Send("LeagueMatch");
	}

	public void EventLeagueChangeEnemy() {
		Send("LeagueChangeEnemy");
	}

	public void EventMagicOpen(int magicIndex) {
		Send(string.Format("MagicOpen:{0}", magicIndex));
	}

	public void EventMagicUpgrade(int magicIndex) {
		Send(string.Format("MagicUpgrade:{0}", magicIndex));
	}

	public void EventMinionRefreshShop(bool useTicket) {
		Send(string.Format("MinionRefreshShop:{0}", useTicket ? "ticket" : "dia"));
	}

	public void EventMinionRevolution(int minionIndex) {
		Send(string.Format("MinionRevolution:{0}", minionIndex));
	}

	void Send(string ev) {
		_events.Add(ev);
		Debug.Log("[Analytics] " + ev);
	}
}
