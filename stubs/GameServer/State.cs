// Stand-in for the game's server (the remote service behind BTLambdaAPI): what it keeps between
// requests. The whole state is one JSON file under the data folder the client names, or Server.StateFolder.
using System.Collections.Generic;

namespace GameServer {
	public class Mail {
		public string Id;
		public string Title;
		public string Msg;
		public string Token0;
		public int Val0;
		public string Token1;
		public int Val1;
		public bool Taken;
	}

	public class Coupon {
		public string Code;
		public string Token;
		public int Value;
	}

	public class SaveCode {
		public string Code;
		/// <summary>
		/// The account that saved it.
		/// </summary>
		public string Uid;
		public string Data;
		public int Ver;
		public bool Used;
	}

	/// <summary>
	/// One member of the league: the account itself or a generated opponent.
	/// </summary>
	public class Player {
		public string Uid;
		public string Name;
		public string Nation;
		public int Rating;
		public int WinAtk;
		public int LoseAtk;
		public int WinDef;
		public int LoseDef;
	}

	public class Record {
		public string Id;
		public string EnemyUid;
		public string EnemyName;
		public int EnemyGround;
		public int EnemyRating;
		public bool IsVictory;
		public long Time;
	}

	public class Account {
		public string Uid;
		public string Name;
		/// <summary>
		/// The device that holds the account: the one that made it or last loaded one of its saves.
		/// </summary>
		public string Device;
		public int Dia;
		/// <summary>
		/// False while the client's own balance counts (before its FIRST_STAGE50 tutorial); from
		/// then on the server keeps the balance.
		/// </summary>
		public bool IsServerDia;
		public List<string> UsedCoupons = new List<string>();
		public List<Mail> Mails = new List<Mail>();
		public int NextMailId;
		public bool MailNotified;
		public string RebirthCode;

		public Player Me;
		public int Tickets;
		public long TicketTime;
		public string Minions = "[]";
		public string Relics = "[]";
		public string Magics = "[]";
		public bool InLeague;
		public string EnemyUid;
		public List<Record> Records = new List<Record>();
	}

	public class State {
		public List<Account> Accounts = new List<Account>();
		/// <summary>
		/// The app version in the store; a client below it is asked to update.
		/// </summary>
		public string Version = "1.0";
		public List<Coupon> Coupons = new List<Coupon>();
		public List<string> RebirthCodes = new List<string>();
		public List<SaveCode> Saves = new List<SaveCode>();
		public List<Player> League = new List<Player>();
		public int LeagueVer = 1;
		public long LeagueStart;
		public List<List<Player>> OldTop100 = new List<List<Player>>();
	}
}
