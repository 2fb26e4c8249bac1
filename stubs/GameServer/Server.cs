// Stand-in for the game's server: the remote service (a Lambda, by the client's name) that
// BTLambdaAPI calls. It answers each request in-process, computed from the request and the state it
// keeps in a file of its own under the data folder, or in the folder that StateFolder sets so that
// several data folders (devices) share one server: the accounts, each bound to the device that
// holds it, with its diamonds and its league
// (ground, rating, tickets, records, rankings, old seasons, generated opponents), the mail box,
// coupons and save codes. Every reply is a dictionary of string to object; an "errorCode" key marks
// a refused request. A season of the league lasts 14 days, or the seconds that the environment
// variable BT_LEAGUE_SECONDS sets; its close is pushed to the client (Poll).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace GameServer {
	public class Server {
		const string FILE_NAME = "gameserver.json";
		const int MAX_TICKET = 5;
		const int TICKET_SEC = 1800;
		const int SHOP_TICKET_SEC = 3600;
		const int LEAGUE_SEC = 14 * 86400;
		const int WEEK_SEC = 7 * 86400;
		const int START_RATING = 1000;
		const int LEAGUE_SIZE = 99;
		const int MAX_RECORD = 30;
		const string CODE_CHARS = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

		// Lowest rating of grounds 1..6; ground 0 is a player without a game this season.
		static readonly int[] GROUND_MIN = { 0, 0, 1100, 1300, 1500, 1700, 2000 };
		static readonly int[] GROUND_DIA = { 0, 50, 100, 150, 200, 300, 500 };
		static readonly int[] GROUND_HONOR = { 0, 30, 60, 90, 120, 180, 300 };
		// Season reward of the top 100: rank 1..[i][0] earns [i][1] diamonds.
		static readonly int[][] TOP100_REWARD = { new int[] { 1, 1000 }, new int[] { 3, 700 }, new int[] { 10, 500 }, new int[] { 50, 300 }, new int[] { 100, 100 } };
		static readonly string[] NAMES = { "Ash", "Bryn", "Cato", "Dain", "Eld", "Fenn", "Gale", "Hale", "Ivo", "Jory", "Kell", "Lorn", "Mira", "Nox", "Orin", "Pell", "Quin", "Rook", "Sable", "Tarn" };
		static readonly string[] NATIONS = { "kr", "jp", "us", "tw", "de", "fr", "br", "gb", "ru", "th" };

		string _path;
		State _state;
		Random _rand = new Random();
		JsonSerializerOptions _options = new JsonSerializerOptions { IncludeFields = true };
		int _leagueSec = LEAGUE_SEC;
		List<Dictionary<string, object>> _pushes = new List<Dictionary<string, object>>();

		/// <summary>
		/// The setting that points the client at a shared server: the folder of the state file;
		/// null keeps it in each client's data folder.
		/// </summary>
		public static string StateFolder;

		/// <summary>
		/// A first start seeds the league, a few coupons and one rebirth code (read them in the
		/// state file). An existing state file is read by each request, as other clients may have
		/// changed it.
		/// </summary>
		public Server(string dataFolder) {
			_path = Path.Combine(StateFolder ?? dataFolder, FILE_NAME);
			Directory.CreateDirectory(Path.GetDirectoryName(_path));
			int sec;
			if (int.TryParse(Environment.GetEnvironmentVariable("BT_LEAGUE_SECONDS"), out sec) && sec > 0) {
				_leagueSec = sec;
			}
			if (File.Exists(_path)) {
				return;
			}

			_state = new State();
			_state.LeagueStart = Now();
			_state.Coupons.Add(NewCoupon("DIAMOND", 100));
			_state.Coupons.Add(NewCoupon("HONOR", 50));
			_state.Coupons.Add(NewCoupon("MEDAL", 30));
			_state.RebirthCodes.Add(NewCode());
			for (int i = 0; i < LEAGUE_SIZE; i++) {
				Player p = NewPlayer(NAMES[_rand.Next(NAMES.Length)] + _rand.Next(10, 100), NATIONS[_rand.Next(NATIONS.Length)], START_RATING - 300 + _rand.Next(900));
				p.WinAtk = _rand.Next(1, 20);
				p.LoseAtk = _rand.Next(1, 20);
				p.WinDef = _rand.Next(20);
				p.LoseDef = _rand.Next(20);
				_state.League.Add(p);
			}
		}

		/// <summary>
		/// req is the client's request name. Every request carries "uid", "device", "name",
		/// "nation", the client's diamonds "dia" and "synch" (the client has passed the tutorial
		/// after which the server keeps the balance); every reply carries "uid", "dia" and "synch",
		/// and "newMail" once when untaken mail arrived since the box was last read (or at a
		/// LOGIN). A request of an account that another device holds is refused with "otherDevice".
		/// </summary>
		public Dictionary<string, object> Handle(string req, Dictionary<string, object> args) {
			if (File.Exists(_path)) {
				_state = JsonSerializer.Deserialize<State>(File.ReadAllText(_path), _options);
			}
			long now = Now();
			Account acc = GetAccount(args, now);
			Dictionary<string, object> reply = new Dictionary<string, object>();
			if (acc == null) {
				reply["errorCode"] = 4;
				reply["otherDevice"] = true;
				return reply;
			}
			CloseDueLeagues(acc, now);

			switch (req) {
			case "LOGIN":
				acc.MailNotified = false;
				reply["version"] = _state.Version;
				break;
			case "COUPON_USE": UseCoupon(acc, Str(args, "code"), reply); break;
			case "GET_MAIL": GetMail(acc, reply); break;
			case "TAKE_MAIL": TakeMail(acc, Str(args, "id"), reply); break;
			case "PRE_SAVE": break;
			case "SAVE": SaveData(acc, Str(args, "data"), Int(args, "ver"), reply); break;
			case "LOAD": Load(acc, Str(args, "code"), reply); break;
			case "LOAD_REBIRTH": LoadRebirth(acc, Str(args, "code"), reply); break;
			case "LOAD_USED":
				SaveCode s = FindSave(Str(args, "code"));
				if (s != null) UseSave(s, acc);
				break;
			case "ADD_DIA":
			case "REWARD_DAILY_QUEST":
				acc.Dia += Int(args, "add");
				break;
			case "AUTO_QUEST":
			case "RELEASE_MAGIC_SLOT":
			case "UNLOCK_MAGIC_SLOT":
			case "OPEN_MAGIC":
			case "REV_MINION":
			case "REV_RELIC":
			case "FULL_DUNGEON_TICKET":
			case "SPEND_DIA":
				Spend(acc, Int(args, "cost"), reply);
				break;
			case "USE_TICKET_SHOP_MINION": UseShopTicket(acc, Int(args, "cost"), Int(args, "ticket"), reply); break;
			case "PVP_ENTER": PvpEnter(acc, args, now, reply); break;
			case "PVP_MATCH": PvpMatch(acc, Bool(args, "force"), Int(args, "numMatch"), now, reply); break;
			case "PVP_START": PvpStart(acc, now, reply); break;
			case "PVP_END": PvpEnd(acc, args, now, reply); break;
			case "PVP_GET_RECORDS": GetRecords(acc, now, reply); break;
			case "PVP_GET_RANKING": GetRanking(acc, reply); break;
			case "PVP_GET_TOP100": GetTop100(acc, reply); break;
			case "PVP_GET_OLD_TOP100":
				int season = Int(args, "season");
				if (season < 0 || season >= _state.OldTop100.Count) {
					reply["errorCode"] = 1;
				} else {
					reply["top100"] = RankingList(_state.OldTop100[season]);
				}
				break;
			case "PVP_MAKE_FULL_TICKET":
				if (Spend(acc, Int(args, "cost"), reply)) {
					acc.Tickets = MAX_TICKET;
					reply["tickets"] = acc.Tickets;
				}
				break;
			default:
				reply["errorCode"] = 9;
				break;
			}

			reply["uid"] = acc.Uid;
			reply["dia"] = acc.Dia;
			reply["synch"] = acc.IsServerDia;
			if (!acc.MailNotified && acc.Mails.Exists(m => !m.Taken)) {
				acc.MailNotified = true;
				reply["newMail"] = true;
			}

			File.WriteAllText(_path, JsonSerializer.Serialize(_state, _options));
			return reply;
		}

		/// <summary>
		/// The messages sent to the client of uid since the last call with no request behind them
		/// ("push" names them): a season that has ended is closed here too, while no request comes.
		/// </summary>
		public List<Dictionary<string, object>> Poll(string uid) {
			long now = Now();
			if (_state != null && now >= _state.LeagueStart + _leagueSec) {
				_state = JsonSerializer.Deserialize<State>(File.ReadAllText(_path), _options);
				Account acc = _state.Accounts.Find(x => x.Uid == uid);
				if (acc != null) {
					CloseDueLeagues(acc, now);
					File.WriteAllText(_path, JsonSerializer.Serialize(_state, _options));
				}
			}
			List<Dictionary<string, object>> pushes = _pushes;
			_pushes = new List<Dictionary<string, object>>();
			return pushes;
		}

		/// <summary>
		/// Closes every season that has ended and gives back the tickets due, one per TICKET_SEC
		/// while under the maximum. A player who entered the league is told of the close
		/// (LEAGUE_CLOSE) and then of its tickets (SYNCH_PVP_INFO).
		/// </summary>
		void CloseDueLeagues(Account acc, long now) {
			bool isClosed = false;
			while (now >= _state.LeagueStart + _leagueSec) {
				CloseLeague(acc);
				isClosed = true;
			}
			if (acc.Tickets < MAX_TICKET) {
				int n = (int)((now - acc.TicketTime) / TICKET_SEC);
				acc.Tickets = Math.Min(MAX_TICKET, acc.Tickets + n);
				acc.TicketTime += n * TICKET_SEC;
			}
			if (isClosed && acc.InLeague) {
				Dictionary<string, object> synch = new Dictionary<string, object>();
				synch["push"] = "SYNCH_PVP_INFO";
				PutTickets(acc, now, synch);
				_pushes.Add(new Dictionary<string, object> { { "push", "LEAGUE_CLOSE" } });
				_pushes.Add(synch);
			}
		}

		/// <summary>
		/// The client's uid names its account; an unknown one (a new player's) makes a new account,
		/// with a welcome mail, held by the asking device. Null when another device holds it. Until
		/// the client reports the tutorial done, its own diamond count is taken over; the request
		/// that reports it is the last one that does.
		/// </summary>
		Account GetAccount(Dictionary<string, object> args, long now) {
			Account acc = _state.Accounts.Find(x => x.Uid == Str(args, "uid"));
			if (acc == null) {
				acc = new Account();
				acc.Uid = NewUid();
				acc.Device = Str(args, "device");
				acc.Name = Str(args, "name");
				acc.Me = NewPlayer(acc.Name, Str(args, "nation"), START_RATING);
				acc.Me.Uid = acc.Uid;
				acc.Tickets = MAX_TICKET;
				acc.TicketTime = now;
				AddMail(acc, "Welcome", "Welcome, commander. A gift for your first steps.", "DIAMOND", 50, "HONOR", 30);
				_state.Accounts.Add(acc);
			}
			if (acc.Device != Str(args, "device")) {
				return null;
			}
			if (!acc.IsServerDia) {
				acc.Dia = Int(args, "dia");
				acc.IsServerDia = Bool(args, "synch");
			}
			return acc;
		}

		bool Spend(Account acc, int cost, Dictionary<string, object> reply) {
			if (acc.Dia < cost) {
				reply["errorCode"] = 1;
				return false;
			}
			acc.Dia -= cost;
			return true;
		}

		#region coupon, mail, save codes
		void UseCoupon(Account acc, string code, Dictionary<string, object> reply) {
			Coupon c = _state.Coupons.Find(x => x.Code == code);
			if (c == null) {
				reply["errorCode"] = 0;
				return;
			}
			if (acc.UsedCoupons.Contains(code)) {
				reply["errorCode"] = 2;
				return;
			}
			acc.UsedCoupons.Add(code);
			if (c.Token == "DIAMOND") {
				acc.Dia += c.Value;
			}
			reply["code"] = code;
			reply["token"] = c.Token;
			reply["value"] = c.Value;
		}

		void AddMail(Account acc, string title, string msg, string token0, int val0, string token1, int val1) {
			Mail m = new Mail();
			m.Id = (++acc.NextMailId).ToString();
			m.Title = title;
			m.Msg = msg;
			m.Token0 = token0;
			m.Val0 = val0;
			m.Token1 = token1;
			m.Val1 = val1;
			acc.Mails.Add(m);
			acc.MailNotified = false;
		}

		void GetMail(Account acc, Dictionary<string, object> reply) {
			List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
			for (int i = 0; i < acc.Mails.Count; i++) {
				Mail m = acc.Mails[i];
				if (m.Taken) continue;
				Dictionary<string, object> d = new Dictionary<string, object>();
				d["id"] = m.Id;
				d["title"] = m.Title;
				d["msg"] = m.Msg;
				d["token0"] = m.Token0;
				d["val0"] = m.Val0;
				d["token1"] = m.Token1;
				d["val1"] = m.Val1;
				list.Add(d);
			}
			acc.MailNotified = true;
			reply["mails"] = list;
		}

		void TakeMail(Account acc, string id, Dictionary<string, object> reply) {
			Mail m = acc.Mails.Find(x => x.Id == id);
			if (m == null || m.Taken) {
				reply["errorCode"] = 1;
				return;
			}
			m.Taken = true;
			reply["id"] = id;
		}

		void SaveData(Account acc, string data, int ver, Dictionary<string, object> reply) {
			if (string.IsNullOrEmpty(data)) {
				reply["errorCode"] = 1;
				return;
			}
			SaveCode s = new SaveCode();
			s.Code = NewCode();
			s.Data = data;
			s.Ver = ver;
			s.Uid = acc.Uid;
			_state.Saves.Add(s);
			reply["code"] = s.Code;
		}

		/// <summary>
		/// A rebirth code only opens the next LOAD_REBIRTH, which gives back a save even if its
		/// code was used.
		/// </summary>
		void Load(Account acc, string code, Dictionary<string, object> reply) {
			if (_state.RebirthCodes.Contains(code)) {
				acc.RebirthCode = code;
				reply["abcde123"] = true;
				return;
			}
			SaveCode s = FindSave(code);
			if (s == null) {
				reply["errorCode"] = 1;
			} else if (s.Used) {
				reply["errorCode"] = 2;
			} else {
				reply["code"] = s.Code;
				reply["data"] = s.Data;
				reply["ver"] = s.Ver;
			}
		}

		void LoadRebirth(Account acc, string code, Dictionary<string, object> reply) {
			SaveCode s = FindSave(code);
			if (s == null) {
				reply["errorCode"] = 1;
				return;
			}
			if (acc.RebirthCode == null) {
				reply["errorCode"] = 3;
				return;
			}
			_state.RebirthCodes.Remove(acc.RebirthCode);
			acc.RebirthCode = null;
			UseSave(s, acc);
			reply["is_rebirth_code"] = true;
			reply["code"] = s.Code;
			reply["data"] = s.Data;
			reply["ver"] = s.Ver;
		}

		SaveCode FindSave(string code) {
			return _state.Saves.Find(x => x.Code == code);
		}

		/// <summary>
		/// A loaded save moves its account to the loader's device; the device that held it is
		/// refused from then on.
		/// </summary>
		void UseSave(SaveCode s, Account loader) {
			s.Used = true;
			Account owner = _state.Accounts.Find(x => x.Uid == s.Uid);
			if (owner != null) owner.Device = loader.Device;
		}

		/// <summary>
		/// cost 0 uses one of the client's tickets, else diamonds pay; under one ticket the refill
		/// timer starts over at a full hour.
		/// </summary>
		void UseShopTicket(Account acc, int cost, int ticket, Dictionary<string, object> reply) {
			if (cost > 0) {
				if (!Spend(acc, cost, reply)) return;
			} else if (ticket < 1) {
				reply["errorCode"] = 2;
				return;
			} else {
				ticket--;
			}
			reply["ticket"] = ticket;
			reply["remainTime"] = ticket < 1 ? SHOP_TICKET_SEC : 0;
		}
		#endregion

		#region league
		void PvpEnter(Account acc, Dictionary<string, object> args, long now, Dictionary<string, object> reply) {
			acc.Minions = Str(args, "minions");
			acc.Relics = Str(args, "relics");
			acc.Magics = Str(args, "magics");
			acc.InLeague = true;
			acc.Name = acc.Me.Name = Str(args, "name");
			acc.Me.Nation = Str(args, "nation");

			reply["ground"] = Ground(acc.Me);
			reply["rating"] = acc.Me.Rating;
			reply["nation"] = acc.Me.Nation;
			reply["leagueVer"] = _state.LeagueVer;
			PutTickets(acc, now, reply);
			PutLeague(now, reply);
		}

		/// <summary>
		/// Keeps the matched opponent until the fight or a forced change; a new one is drawn from
		/// the league within a rating window that widens with each try. The opponent's deck is the
		/// player's own deck from PVP_ENTER, stronger or weaker by the rating gap.
		/// </summary>
		void PvpMatch(Account acc, bool force, int numMatch, long now, Dictionary<string, object> reply) {
			Player enemy = _state.League.Find(x => x.Uid == acc.EnemyUid);
			if (enemy == null || force) {
				int range = 100 + 50 * numMatch;
				List<Player> cand = _state.League.FindAll(x => x.Uid != acc.EnemyUid && Math.Abs(x.Rating - acc.Me.Rating) <= range);
				if (cand.Count == 0) {
					cand = _state.League.FindAll(x => x.Uid != acc.EnemyUid);
					cand.Sort((x, y) => Math.Abs(x.Rating - acc.Me.Rating).CompareTo(Math.Abs(y.Rating - acc.Me.Rating)));
					cand.RemoveRange(1, cand.Count - 1);
				}
				enemy = cand[_rand.Next(cand.Count)];
				acc.EnemyUid = enemy.Uid;
			}

			int diff = enemy.Rating - acc.Me.Rating;
			reply["enemyUid"] = enemy.Uid;
			reply["enemyName"] = enemy.Name;
			reply["enemyGround"] = Ground(enemy);
			reply["enemyRating"] = enemy.Rating;
			reply["winRating"] = RatingChange(diff);
			reply["loseRating"] = RatingChange(-diff);
			reply["minions"] = MakeDeck(acc.Minions, diff, 0);
			reply["relics"] = MakeDeck(acc.Relics, diff, 0);
			reply["magics"] = MakeDeck(acc.Magics, diff, 9);
			reply["winAtk"] = acc.Me.WinAtk;
			reply["loseAtk"] = acc.Me.LoseAtk;
			reply["winDef"] = acc.Me.WinDef;
			reply["loseDef"] = acc.Me.LoseDef;
			reply["enemyWinAtk"] = enemy.WinAtk;
			reply["enemyLoseAtk"] = enemy.LoseAtk;
			reply["enemyWinDef"] = enemy.WinDef;
			reply["enemyLoseDef"] = enemy.LoseDef;
			reply["enemyLeagueVer"] = _state.LeagueVer;
			reply["enemyNation"] = enemy.Nation;
			PutLeague(now, reply);
		}

		void PvpStart(Account acc, long now, Dictionary<string, object> reply) {
			if (acc.Tickets <= 0) {
				reply["errorCode"] = 3;
				return;
			}
			if (acc.Tickets == MAX_TICKET) {
				acc.TicketTime = now;
			}
			acc.Tickets--;
			PutTickets(acc, now, reply);
			PutLeague(now, reply);
		}

		void PvpEnd(Account acc, Dictionary<string, object> args, long now, Dictionary<string, object> reply) {
			bool isVictory = Bool(args, "isVictory");
			int diff = Int(args, "enemyRating") - acc.Me.Rating;
			int winRating = RatingChange(diff);
			int loseRating = RatingChange(-diff);
			Player enemy = _state.League.Find(x => x.Uid == Str(args, "enemyUid"));
			if (isVictory) {
				acc.Me.Rating += winRating;
				acc.Me.WinAtk++;
				if (enemy != null) {
					enemy.Rating = Math.Max(0, enemy.Rating - winRating);
					enemy.LoseDef++;
				}
			} else {
				acc.Me.Rating = Math.Max(0, acc.Me.Rating - loseRating);
				acc.Me.LoseAtk++;
				if (enemy != null) {
					enemy.Rating += loseRating;
					enemy.WinDef++;
				}
			}
			acc.EnemyUid = null;

			Record r = new Record();
			r.Id = NewCode();
			r.EnemyUid = Str(args, "enemyUid");
			r.EnemyName = Str(args, "enemyName");
			r.EnemyGround = Int(args, "enemyGround");
			r.EnemyRating = Int(args, "enemyRating");
			r.IsVictory = isVictory;
			r.Time = now;
			acc.Records.Insert(0, r);
			if (acc.Records.Count > MAX_RECORD) {
				acc.Records.RemoveAt(MAX_RECORD);
			}

			reply["isVictory"] = isVictory;
			reply["ground"] = Ground(acc.Me);
			reply["rating"] = acc.Me.Rating;
			reply["winRating"] = winRating;
		}

		void GetRecords(Account acc, long now, Dictionary<string, object> reply) {
			List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
			for (int i = 0; i < acc.Records.Count; i++) {
				Record r = acc.Records[i];
				Dictionary<string, object> d = new Dictionary<string, object>();
				d["recordId"] = r.Id;
				d["enemyUid"] = r.EnemyUid;
				d["enemyName"] = r.EnemyName;
				d["enemyGround"] = r.EnemyGround;
				d["enemyRating"] = r.EnemyRating;
				d["isAttack"] = true;
				d["isVictory"] = r.IsVictory;
				d["canMatch"] = false;
				d["diffTime"] = (int)(now - r.Time);
				d["isRevenged"] = false;
				d["isRevengeVictory"] = false;
				list.Add(d);
			}
			reply["records"] = list;
		}

		/// <summary>
		/// The players of the account's own ground, with that ground's band and season reward.
		/// </summary>
		void GetRanking(Account acc, Dictionary<string, object> reply) {
			int ground = Ground(acc.Me);
			List<Player> list = new List<Player>();
			if (ground > 0) {
				list = AllPlayers(acc).FindAll(x => Ground(x) == ground);
			}
			reply["rankings"] = RankingList(list);
			reply["ground"] = ground;
			reply["minRating"] = GROUND_MIN[ground];
			reply["maxRating"] = ground + 1 < GROUND_MIN.Length ? GROUND_MIN[ground + 1] - 1 : int.MaxValue;
			reply["rewardDia"] = GROUND_DIA[ground];
			reply["rewardHonor"] = GROUND_HONOR[ground];
		}

		void GetTop100(Account acc, Dictionary<string, object> reply) {
			reply["top100"] = RankingList(Top100(acc));
			List<int[]> rewards = new List<int[]>();
			for (int i = 0; i < TOP100_REWARD.Length; i++) {
				rewards.Add(TOP100_REWARD[i]);
			}
			reply["rewards"] = rewards;
		}

		/// <summary>
		/// Keeps the season's top 100, mails the account its reward and halves every rating's
		/// distance from the start rating for the next season.
		/// </summary>
		void CloseLeague(Account acc) {
			List<Player> top = Top100(acc);
			List<Player> archive = new List<Player>();
			for (int i = 0; i < top.Count; i++) {
				Player p = NewPlayer(top[i].Name, top[i].Nation, top[i].Rating);
				p.Uid = top[i].Uid;
				p.WinAtk = top[i].WinAtk;
				p.LoseAtk = top[i].LoseAtk;
				p.WinDef = top[i].WinDef;
				p.LoseDef = top[i].LoseDef;
				archive.Add(p);
			}
			_state.OldTop100.Add(archive);

			int ground = Ground(acc.Me);
			if (ground > 0) {
				int rank = top.IndexOf(acc.Me) + 1;
				int dia = GROUND_DIA[ground];
				for (int i = 0; i < TOP100_REWARD.Length; i++) {
					if (rank > 0 && rank <= TOP100_REWARD[i][0]) {
						dia += TOP100_REWARD[i][1];
						break;
					}
				}
				AddMail(acc, "League reward", string.Format("Season {0} is over: ground {1}, rating {2}.", _state.LeagueVer, ground, acc.Me.Rating), "DIAMOND", dia, "HONOR", GROUND_HONOR[ground]);
			}

			List<Player> all = AllPlayers(acc);
			for (int i = 0; i < all.Count; i++) {
				all[i].Rating = START_RATING + (all[i].Rating - START_RATING) / 2;
			}
			acc.Me.WinAtk = acc.Me.LoseAtk = acc.Me.WinDef = acc.Me.LoseDef = 0;
			_state.LeagueVer++;
			_state.LeagueStart += _leagueSec;
		}

		List<Player> AllPlayers(Account acc) {
			List<Player> all = new List<Player>(_state.League);
			all.Add(acc.Me);
			return all;
		}

		List<Player> Top100(Account acc) {
			List<Player> all = AllPlayers(acc).FindAll(x => Ground(x) > 0);
			all.Sort((x, y) => y.Rating.CompareTo(x.Rating));
			if (all.Count > 100) all.RemoveRange(100, all.Count - 100);
			return all;
		}

		List<Dictionary<string, object>> RankingList(List<Player> players) {
			List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
			for (int i = 0; i < players.Count; i++) {
				Player p = players[i];
				Dictionary<string, object> d = new Dictionary<string, object>();
				d["uid"] = p.Uid;
				d["name"] = p.Name;
				d["nation"] = p.Nation;
				d["ground"] = Ground(p);
				d["rating"] = p.Rating;
				d["winAtk"] = p.WinAtk;
				d["loseAtk"] = p.LoseAtk;
				d["winDef"] = p.WinDef;
				d["loseDef"] = p.LoseDef;
				list.Add(d);
			}
			return list;
		}

		int Ground(Player p) {
			if (p.WinAtk + p.LoseAtk + p.WinDef + p.LoseDef == 0) return 0;
			int ground = GROUND_MIN.Length - 1;
			while (ground > 1 && p.Rating < GROUND_MIN[ground]) ground--;
			return ground;
		}

		/// <summary>
		/// 20 points for an even fight, more against a stronger opponent: 5..40.
		/// </summary>
		int RatingChange(int diff) {
			return Math.Max(5, Math.Min(40, 20 + diff / 25));
		}

		/// <summary>
		/// "[index:level,...]" with every level moved by the rating gap (100 points a level) and
		/// a random step of -1..1; maxLevel 0 means no upper bound.
		/// </summary>
		string MakeDeck(string deck, int diff, int maxLevel) {
			StringBuilder sb = new StringBuilder("[");
			string[] items = deck.Trim('[', ']').Split(',');
			for (int i = 0; i < items.Length; i++) {
				string[] kv = items[i].Split(':');
				if (kv.Length != 2) continue;
				int level = Math.Max(0, int.Parse(kv[1]) + diff / 100 + _rand.Next(-1, 2));
				if (maxLevel > 0) level = Math.Min(maxLevel, level);
				if (sb.Length > 1) sb.Append(",");
				sb.Append(kv[0]).Append(":").Append(level);
			}
			return sb.Append("]").ToString();
		}

		void PutTickets(Account acc, long now, Dictionary<string, object> reply) {
			reply["tickets"] = acc.Tickets;
			reply["remainTime"] = acc.Tickets < MAX_TICKET ? (int)(acc.TicketTime + TICKET_SEC - now) : 0;
		}

		void PutLeague(long now, Dictionary<string, object> reply) {
			int sec = (int)(_state.LeagueStart + _leagueSec - now);
			reply["secCloseLeague"] = sec;
			reply["weekNumRemain"] = sec / WEEK_SEC;
			reply["leagueNum"] = _state.OldTop100.Count;
		}
		#endregion

		#region helpers
		Player NewPlayer(string name, string nation, int rating) {
			Player p = new Player();
			p.Uid = NewUid();
			p.Name = name;
			p.Nation = nation;
			p.Rating = rating;
			return p;
		}

		Coupon NewCoupon(string token, int value) {
			Coupon c = new Coupon();
			c.Code = NewCode();
			c.Token = token;
			c.Value = value;
			return c;
		}

		string NewCode() {
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < 8; i++) {
				sb.Append(CODE_CHARS[_rand.Next(CODE_CHARS.Length)]);
			}
			return sb.ToString();
		}

		string NewUid() {
			return _rand.Next(10000000, 100000000).ToString();
		}

		static long Now() {
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		static string Str(Dictionary<string, object> args, string key) {
			return Convert.ToString(args[key]);
		}

		static int Int(Dictionary<string, object> args, string key) {
			return Convert.ToInt32(args[key]);
		}

		static bool Bool(Dictionary<string, object> args, string key) {
			return Convert.ToBoolean(args[key]);
		}
		#endregion
	}
}
