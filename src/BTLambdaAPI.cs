using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Client of the game server (GameServer.Server, answering in-process from its own file under the
/// data folder). Each Call* sends one request and the reply comes back on a later frame, either to
/// the controller's Response* method or as NotifyReq(IDictionary) to the GameObject registered for
/// that request, with "req" = (int)BT_REQUEST and "errorCode" when the server refused it.
/// PopupNetLoading is up while any request waits.
/// Every reply carries the account's diamonds, which become the local diamonds: before the
/// FIRST_STAGE50 tutorial the server takes over the count each request sends; after it, the server
/// keeps the balance and the client's diamond spends go through it.
/// A request of an account that another device holds gets no reply but NOT_MATCHING_DEVICE.
/// </summary>
public class BTLambdaAPI : MonoBehaviour {
	private static BTLambdaAPI instance;

	GameServer.Server _server;
	Dictionary<BT_REQUEST, GameObject> _notifyTargets;
	List<BT_REQUEST> _waiting;

	/// <summary>
	/// Lazy singleton like BTLocalUser; first access opens the server on the data folder.
	/// </summary>
	public static BTLambdaAPI Instance {
		get {
			if (instance == null) {
				var go = new GameObject("BTLambdaAPI");
				instance = go.AddComponent<BTLambdaAPI>();
				instance.Init();
			}
			return instance;
		}
	}

	void Awake() {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	public void Init() {
		_server = new GameServer.Server(Application.persistentDataPath);
		_notifyTargets = new Dictionary<BT_REQUEST, GameObject>();
		_waiting = new List<BT_REQUEST>();
	}

	public static string GetDeviceId() {
		return SystemInfo.deviceUniqueIdentifier;
	}

	/// <summary>
	/// One target per request; a later registration replaces the earlier one.
	/// </summary>
	public void RegistNotifyRequest(BT_REQUEST req, GameObject target) {
		_notifyTargets[req] = target;
	}

	/// <summary>
	/// Sent at the start: the server's reply tells the version in the store, and a newer one than
	/// this app's asks for the update.
	/// </summary>
	public void CallLogin() {
		Send(BT_REQUEST.LOGIN, Args(), r => {
			if (new Version(Str(r, "version")) > new Version(Defs.APP_VERSION)) {
				PopupManager.Instance.Show(POPUP.MINOR_VERSION_UPDATE, 0, 0);
			}
		});
	}

	#region QUEST, MAGIC, SHOP, DUNGEON
	public void CallAutoQuest(int costDia) {
		if (_waiting.Contains(BT_REQUEST.AUTO_QUEST)) return;
		Send(BT_REQUEST.AUTO_QUEST, Args("cost", costDia), r => BTGameController.Instance.m_questC.ResponseAutoQuest());
	}

	/// <summary>
	/// Gold and honor were already added by the caller; the reward popup shows all three, as the
	/// local path does.
	/// </summary>
	public void CallRewardDailyQuest(int dia, int gold, int honor) {
		Send(BT_REQUEST.REWARD_DAILY_QUEST, Args("add", dia), r => {
			Dictionary<string, int> statRewards = new Dictionary<string, int>();
			statRewards.Add("dia", dia);
			statRewards.Add("gold", gold);
			statRewards.Add("honor", honor);
			PopupManager.Instance.Show(POPUP.FX_DAILY_QUEST, 0, statRewards);
		});
	}

	public void CallReleaseMagicSlot(int costDia, int magicIndex) {
		Send(BT_REQUEST.RELEASE_MAGIC_SLOT, Args("cost", costDia), r => BTGameController.Instance.m_magicC.ResponseReleaseMagicSlot(magicIndex));
	}

	public void CallUnlockMagicSlot(int costDia) {
		Send(BT_REQUEST.UNLOCK_MAGIC_SLOT, Args("cost", costDia), r => BTGameController.Instance.m_magicC.ResponseUnlockMagicSlot());
	}

	public void CallOpenMagic(int costDia, int magicIndex) {
		Send(BT_REQUEST.OPEN_MAGIC, Args("cost", costDia), r => BTGameController.Instance.m_magicC.ResponseOpenMagic(magicIndex));
	}

	/// <summary>
	/// costDia 0 uses a shop ticket (ticketToken: the minion's or the relic's). The reply goes to the
	/// controller whose shop asked.
	/// </summary>
	public void CallUseTicketShopMinion(int costDia, TOKEN ticketToken, BTItemController asker) {
		int ticket = BTLocalUser.Instance.GetToken(ticketToken).GetInt1000ForSecure();
		Send(BT_REQUEST.USE_TICKET_SHOP_MINION, Args("cost", costDia, "ticket", ticket), r =>
			asker.ResponseUseicket(Int(r, "ticket"), Int(r, "remainTime")));
	}

	/// <summary>
	/// A diamond spend with no request of its own (slots, random box, medal withdrawal); onDone
	/// runs once the server took the diamonds.
	/// </summary>
	public void CallSpendDia(int costDia, UnityEngine.Events.UnityAction onDone) {
		Send(BT_REQUEST.SPEND_DIA, Args("cost", costDia), r => onDone());
	}

	public void CallAddDia(int dia) {
		Send(BT_REQUEST.ADD_DIA, Args("add", dia), null);
	}

	public void CallRevMinion(int costDia, int minionIndex) {
		Send(BT_REQUEST.REV_MINION, Args("cost", costDia), r => BTGameController.Instance.m_myDeckC.ResponseRevoluetion(minionIndex));
	}

	public void CallRevRelic(int costDia, int relicIndex) {
		Send(BT_REQUEST.REV_RELIC, Args("cost", costDia), r => BTGameController.Instance.m_relicC.ResponseRevoluetion(relicIndex));
	}

	public void CallFullDungeonTicket(int costDia) {
		Send(BT_REQUEST.FULL_DUNGEON_TICKET, Args("cost", costDia), r => {
			BTGameController.Instance.m_dungeonC.MakeDungeonTicketFull();
			PopupManager.Instance.ClosePopupIfAlive(POPUP.COMMON_DIAMOND);
		});
	}
	#endregion

	#region PVP
	/// <summary>
	/// The deck strings are "[index:value,...]"; the server builds the opponents' decks from them.
	/// Refused while an earlier enter still waits.
	/// </summary>
	public bool CallPvpEnter(string minions, string relics, string magics) {
		if (_waiting.Contains(BT_REQUEST.PVP_ENTER)) return false;
		Send(BT_REQUEST.PVP_ENTER, Args("minions", minions, "relics", relics, "magics", magics), r =>
			BTGameController.Instance.m_pvpC.ResponsePVPEnter(Int(r, "ground"), Int(r, "rating"), Str(r, "nation"), Int(r, "tickets"), Int(r, "remainTime"),
				Int(r, "secCloseLeague"), Int(r, "leagueVer"), Int(r, "weekNumRemain"), Int(r, "leagueNum")));
		return true;
	}

	public void CallPvpMatch(bool isForceChange, int numMatch) {
		Send(BT_REQUEST.PVP_MATCH, Args("force", isForceChange, "numMatch", numMatch), r =>
			BTGameController.Instance.m_pvpC.ResponsePVPMatch(Str(r, "enemyUid"), Str(r, "enemyName"), Int(r, "enemyGround"), Int(r, "enemyRating"),
				Int(r, "winRating"), Int(r, "loseRating"), Str(r, "minions"), Str(r, "relics"), Str(r, "magics"),
				Int(r, "secCloseLeague"), Int(r, "weekNumRemain"), Int(r, "winAtk"), Int(r, "loseAtk"), Int(r, "winDef"), Int(r, "loseDef"),
				Int(r, "enemyWinAtk"), Int(r, "enemyLoseAtk"), Int(r, "enemyWinDef"), Int(r, "enemyLoseDef"), Int(r, "enemyLeagueVer"), Str(r, "enemyNation")));
	}

	public void CallPvpStart() {
		Send(BT_REQUEST.PVP_START, Args(), r =>
			BTGameController.Instance.m_pvpC.ResponsePVPStart(Int(r, "tickets"), Int(r, "remainTime"), Int(r, "secCloseLeague"), Int(r, "weekNumRemain"), Int(r, "leagueNum")));
	}

	public void CallPvpEnd(bool isVictory, string enemyUid, string enemyName, int enemyGround, int enemyRating) {
		Send(BT_REQUEST.PVP_END, Args("isVictory", isVictory, "enemyUid", enemyUid, "enemyName", enemyName, "enemyGround", enemyGround, "enemyRating", enemyRating), r =>
			BTGameController.Instance.m_pvpC.ResponsePVPEnd(Convert.ToBoolean(r["isVictory"]), Int(r, "ground"), Int(r, "rating"), Int(r, "winRating")));
	}

	public bool CallPvpGetRecords() {
		if (_waiting.Contains(BT_REQUEST.PVP_GET_RECORDS)) return false;
		Send(BT_REQUEST.PVP_GET_RECORDS, Args(), r => {
			BTPVPController pvp = BTGameController.Instance.m_pvpC;
			pvp.ClearRecords();
			foreach (IDictionary d in (IList)r["records"]) {
				pvp.AddRecord(new PvpRecord(Str(d, "recordId"), Str(d, "enemyUid"), Str(d, "enemyName"), Int(d, "enemyGround"), Int(d, "enemyRating"),
					Convert.ToBoolean(d["isAttack"]), Convert.ToBoolean(d["isVictory"]), Convert.ToBoolean(d["canMatch"]), Int(d, "diffTime"),
					Convert.ToBoolean(d["isRevenged"]), Convert.ToBoolean(d["isRevengeVictory"])));
			}
			pvp.FlagLoadedRecord();
			pvp.ResponsePvpRecord();
		});
		return true;
	}

	public bool CallPvpGetRanking() {
		if (_waiting.Contains(BT_REQUEST.PVP_GET_RANKING)) return false;
		Send(BT_REQUEST.PVP_GET_RANKING, Args(), r => {
			BTPVPController pvp = BTGameController.Instance.m_pvpC;
			pvp.CleaRankings();
			foreach (IDictionary d in (IList)r["rankings"]) {
				pvp.AddRanking(Ranking(d));
			}
			pvp.FlagLoadedRanking();
			pvp.ResponsePvpRanking(Int(r, "ground"), Int(r, "minRating"), Int(r, "maxRating"), Int(r, "rewardDia"), Int(r, "rewardHonor"));
		});
		return true;
	}

	public bool CallPvpGetTop100() {
		if (_waiting.Contains(BT_REQUEST.PVP_GET_TOP100)) return false;
		Send(BT_REQUEST.PVP_GET_TOP100, Args(), r => {
			BTPVPController pvp = BTGameController.Instance.m_pvpC;
			pvp.CleaTop100();
			pvp.ClearTop100Reward();
			foreach (int[] band in (IList)r["rewards"]) {
				pvp.AddRankingTop100Reward(band[0], band[1]);
			}
			foreach (IDictionary d in (IList)r["top100"]) {
				pvp.AddRankingTop100(Ranking(d));
			}
			pvp.FlagLoadedTop100();
			pvp.ResponseTop100();
		});
		return true;
	}

	/// <summary>
	/// season counts finished seasons from 0; the caller clears the old list first.
	/// </summary>
	public void CallPvpGetOldTop100(int season) {
		Send(BT_REQUEST.PVP_GET_OLD_TOP100, Args("season", season), r => {
			BTPVPController pvp = BTGameController.Instance.m_pvpC;
			foreach (IDictionary d in (IList)r["top100"]) {
				pvp.AddOldRankingTop100(Ranking(d));
			}
			pvp.ResponseOldTop100();
		});
	}

	public void CallPvpMakeFullTicket() {
		Send(BT_REQUEST.PVP_MAKE_FULL_TICKET, Args("cost", Defs.COST_MAKE_PVP_TICKET_FULL), r => {
			BTGameController.Instance.m_pvpC.ResponsePvpMakeFullTicket(Int(r, "tickets"));
			PopupManager.Instance.ClosePopupIfAlive(POPUP.COMMON_DIAMOND);
			BTGameController.Instance.m_pvpC._pvpMenu.RefreshInfo();
		});
	}

	/// <summary>
	/// The server's pushes, with no request behind them, come in between frames; "push" names the
	/// answer.
	/// </summary>
	void Update() {
		foreach (Dictionary<string, object> push in _server.Poll(BTLocalUser.Instance.GetUserId())) {
			BTPVPController pvp = BTGameController.Instance.m_pvpC;
			switch (Str(push, "push")) {
			case "LEAGUE_CLOSE": pvp.ResponseLeagueClose(); break;
			case "SYNCH_PVP_INFO": pvp.ResponseSynchPvpInfo(Int(push, "tickets"), Int(push, "remainTime")); break;
			}
		}
	}
	#endregion

	#region MAIL, COUPON, SAVE / LOAD (NotifyReq)
	public void CallStartGetMail() {
		Send(BT_REQUEST.GET_MAIL, Args(), r => {
			BTMailController mailC = BTGameController.Instance.m_mailC;
			mailC.ClearMail();
			foreach (IDictionary d in (IList)r["mails"]) {
				mailC.AddMail(new BTMail(Str(d, "id"), Str(d, "title"), Str(d, "msg"), Token(d["token0"]), Int(d, "val0"), Token(d["token1"]), Int(d, "val1")));
			}
			mailC.FlagLoadedMail();
		});
	}

	/// <summary>
	/// Claims one mail: once the server has marked it taken, the mail controller grants its rewards.
	/// </summary>
	public void CallTakeMail(string mailId) {
		Send(BT_REQUEST.TAKE_MAIL, Args("id", mailId), r => {
			BTGameController.Instance.m_mailC.CheckDelMail(mailId);
			BTGameController.Instance.m_mailC.NotifyMailNum();
		});
	}

	/// <summary>
	/// Diamonds of a coupon are added by the server; any other reward token is added here. The
	/// reply's token is handed on as (int)TOKEN.
	/// </summary>
	public void CallUseCoupon(string code) {
		Send(BT_REQUEST.COUPON_USE, Args("code", code), r => {
			TOKEN token = Token(r["token"]);
			if (token != TOKEN.DIAMOND) {
				BTLocalUser.Instance.AddToken(token, new BTDouble(Int(r, "value")));
			}
			r["token"] = (int)token;
			BTLocalUser.Instance.SetLastCoupon(code);
		});
	}

	public void CallPreSave() {
		Send(BT_REQUEST.PRE_SAVE, Args(), null);
	}

	/// <summary>
	/// data is a SAVELOAD_4 save in Base64; the code it is kept under is shown again by the next
	/// PopupOptionSave.
	/// </summary>
	public void CallSave(string data) {
		Send(BT_REQUEST.SAVE, Args("data", data, "ver", SAVELOAD_4.VERSION_SAVEFILE), r => BTLocalUser.Instance.SetTmpCode(Str(r, "code")));
	}

	public void CallLoad(string code) {
		Send(BT_REQUEST.LOAD, Args("code", code), null);
	}

	/// <summary>
	/// Answered as LOAD, which the load popup tells apart by "is_rebirth_code".
	/// </summary>
	public void CallLoadRebirth(string code) {
		Send(BT_REQUEST.LOAD_REBIRTH, BT_REQUEST.LOAD, Args("code", code), null);
	}

	/// <summary>
	/// Once the server has the code used, the game restarts into the loaded player (LOAD_COMPLETE).
	/// </summary>
	public void CallLoadUsed(string code) {
		Send(BT_REQUEST.LOAD_USED, Args("code", code), r => PopupManager.Instance.Show(POPUP.LOAD_COMPLETE, 0, 0));
	}
	#endregion

	#region private
	void Send(BT_REQUEST req, Dictionary<string, object> args, Action<IDictionary> onReply) {
		Send(req, req, args, onReply);
	}

	/// <summary>
	/// Every request also carries the player's id, name, nation, diamonds, whether FIRST_STAGE50 is
	/// done, and the device.
	/// </summary>
	void Send(BT_REQUEST req, BT_REQUEST notifyReq, Dictionary<string, object> args, Action<IDictionary> onReply) {
		args["uid"] = BTLocalUser.Instance.GetUserId();
		args["device"] = GetDeviceId();
		args["name"] = BTLocalUser.Instance.GetUserName();
		args["nation"] = BTDataManager.Instance.GetNationCode(Application.systemLanguage);
		args["dia"] = BTLocalUser.Instance.GetToken(TOKEN.DIAMOND).GetInt1000ForSecure();
		args["synch"] = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50);

		_waiting.Add(req);
		PopupManager.Instance.ShowNetLoading();
		StartCoroutine(Deliver(req, notifyReq, args, onReply));
	}

	/// <summary>
	/// The server answers on the next frame. The account part of the reply is applied first; then
	/// a success goes to onReply, and the reply goes to the registered NotifyReq. A refused request
	/// without a NotifyReq shows the common popup (1 = not enough diamonds).
	/// </summary>
	IEnumerator Deliver(BT_REQUEST req, BT_REQUEST notifyReq, Dictionary<string, object> args, Action<IDictionary> onReply) {
		yield return null;

		Dictionary<string, object> reply = _server.Handle(req.ToString(), args);
		reply["req"] = (int)notifyReq;

		_waiting.Remove(req);
		if (_waiting.Count == 0) {
			PopupManager.Instance.CloseNetLoading();
		}

		if (reply.ContainsKey("otherDevice")) {
			PopupManager.Instance.Show(POPUP.NOT_MATCHING_DEVICE, 0, BTLocalUser.Instance.GetUserId());
			yield break;
		}

		BTLocalUser.Instance.SetUserId(Str(reply, "uid"));
		BTLocalUser.Instance.AssignToken(TOKEN.DIAMOND, new BTDouble(Int(reply, "dia")), true);
		if (Convert.ToBoolean(reply["synch"])) {
			BTLocalUser.Instance.SetIsSynchServer();
		}
		if (reply.ContainsKey("newMail")) {
			BTGameController.Instance.m_mailC.FlagNotifyNewMail();
		}

		bool isNotify = _notifyTargets.ContainsKey(notifyReq) && _notifyTargets[notifyReq] != null;
		if (!reply.ContainsKey("errorCode")) {
			if (onReply != null) {
				onReply(reply);
			}
		} else if (!isNotify) {
			int errorCode = Int(reply, "errorCode");
			PopupManager.Instance.Show(POPUP.COMMON, 0, errorCode == 1 ? (int)COMMON_TYPE.NOMONEY : (int)COMMON_TYPE.SERVER_FAIL);
		}

		if (isNotify) {
			_notifyTargets[notifyReq].SendMessage("NotifyReq", reply);
		}
	}

	static Dictionary<string, object> Args(params object[] keyValues) {
		Dictionary<string, object> args = new Dictionary<string, object>();
		for (int i = 0; i + 1 < keyValues.Length; i += 2) {
			args[(string)keyValues[i]] = keyValues[i + 1];
		}
		return args;
	}

	static PvpRanking Ranking(IDictionary d) {
		return new PvpRanking(Str(d, "uid"), Str(d, "name"), Str(d, "nation"), Int(d, "ground"), Int(d, "rating"),
			Int(d, "winAtk"), Int(d, "loseAtk"), Int(d, "winDef"), Int(d, "loseDef"));
	}

	/// <summary>
	/// The server names tokens; no name is TOKEN.NONE.
	/// </summary>
	static TOKEN Token(object name) {
		if (name == null) {
			return TOKEN.NONE;
		}
		return (TOKEN)Enum.Parse(typeof(TOKEN), Convert.ToString(name));
	}

	static int Int(IDictionary d, string key) {
		return Convert.ToInt32(d[key]);
	}

	static string Str(IDictionary d, string key) {
		return Convert.ToString(d[key]);
	}
	#endregion
}
