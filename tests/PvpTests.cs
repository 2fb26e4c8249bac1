/*
 * Drives the league screen by tapping UI paths, then checks what it shows against the PVP
 * controller's own fields. Tap waits a tenth of a second of game time after each press. Fight
 * chains the Match and Fight taps, waits for either result popup, and returns whether the player
 * won. The tests use that result to pick the expected rating and record text. Rows ignores
 * inactive table children, so hidden cells never count as entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BT_DB;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

// The PVP league as play/ starts it: the HUD's Pvp button, the league panel and its tabs, the match,
// the fight and its result, the refill, and the season's close, against the game server stand-in
// on the test's own data folder.
public class PvpTests {
	/// <summary>
	/// The popup paths end in (Clone) because they name instantiated prefabs under the shared Popup
	/// node.
	/// </summary>
	const string PANEL = "Game/Canvas/Pvp/Main";
	const string LEAGUE = PANEL + "/League";
	const string POPUP = "Game/Canvas/Popup";
	const string MATCH = POPUP + "/Pvp Detail(Clone)";
	const string WIN = POPUP + "/Result Win Pvp(Clone)";
	const string LOSE = POPUP + "/Result Lose Pvp(Clone)";

	// The server answers on a later frame.
	static void Tap(string path) {
		Program.Tap(path);
		// The condition is never true, so this always runs the full 0.1 s, about three frames at
		// 1/30 s.
		FramesUntil(() => false, 0.1f);
	}

	static List<Transform> Rows(string table) {
		Transform t = Program.Find(table).transform;
		// Only active children are kept, so a table's row count is the number of entries actually
		// shown.
		return Enumerable.Range(0, t.childCount).Select(t.GetChild).Where(c => c.gameObject.activeSelf).ToList();
	}

	static string Text(Transform row, string name) {
		return row.Find(name).GetComponent<Text>().text;
	}

	// Match, fight until the result shows and close it; true for a win.
	static bool Fight() {
		Tap(LEAGUE + "/Match");
		Tap(MATCH + "/Fight");
		Assert.Equal(TYPE_INGAME.PVP, BTGameController.Instance.GetTypeIngame());
		Assert.NotNull(Program.Find("Game/Canvas/Pvp/Ingame"));
		// Allows up to 300 s of game time; since the battle counts Time.deltaTime, ticking frames
		// here finishes it at loop speed.
		FramesUntil(() => Program.Find(WIN) != null || Program.Find(LOSE) != null, 300);
		Assert.Equal(TYPE_INGAME.NORMAL, BTGameController.Instance.GetTypeIngame());
		// The win is read from the popup, not from the controller; if neither popup appeared, the
		// NORMAL check above fails first.
		return Program.Find(WIN) != null;
	}

	[Fact]
	public void TheHudButtonEntersTheLeagueAndAFightChangesTheRatingAndSpendsATicket() {
		StartNewGame();
		Tap("Game/Canvas/HUD/Head/Pvp");
		Assert.Equal("1000", TextAt(LEAGUE + "/Rating"));
		Assert.Equal("5/5", TextAt(LEAGUE + "/Tickets"));

		Tap(LEAGUE + "/Match");
		BTPVPController pvp = BTGameController.Instance.m_pvpC;
		string enemy = pvp.GetLastEnemyName();
		Assert.Equal(enemy, TextAt(MATCH + "/Name"));
		Assert.Equal(pvp._pvpMinions.Count, Rows(MATCH + "/Minions").Count);
		// These are read after matching and before fighting, because they are the stakes of this
		// particular enemy; with win = 20, a victory must show 1020.
		int win = pvp._winRating;
		int lose = pvp._loseRating;

		bool won = Fight();
		Assert.Equal(won ? 1000 + win : 1000 - lose, int.Parse(TextAt(LEAGUE + "/Rating")));
		Assert.Equal("4/5", TextAt(LEAGUE + "/Tickets"));
		Assert.NotEqual("", TextAt(LEAGUE + "/RemainTime"));
		if (won) {
			Assert.Equal("+" + win, TextAt(WIN + "/Rating"));
		}

		// Escape closes the result popup so the tab underneath can be tapped.
		Program.Key("escape");
		Tap(PANEL + "/Tabs/Record");
		// Single also asserts that exactly one record exists after one fight.
		Transform record = Rows(PANEL + "/Record/Table").Single();
		Assert.Equal(enemy, Text(record, "Name"));
		Assert.Equal(won ? "Victory" : "Defeat", Text(record, "Result"));
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void RankingAndTop100ListTheLeagueWithFlagsAndTheRewardOfEachPlace() {
		StartNewGame();
		Tap("Game/Canvas/HUD/Head/Pvp");
		Fight();
		Program.Key("escape");

		Tap(PANEL + "/Tabs/Ranking");
		Assert.Equal("Bronze III", TextAt(PANEL + "/Ranking/TopMenu/Ground"));
		List<Transform> ranking = Rows(PANEL + "/Ranking/Table");
		Assert.Contains(ranking, r => Text(r, "Name") == BTLocalUser.Instance.GetUserName());

		Tap(PANEL + "/Tabs/Top100");
		List<Transform> top = Rows(PANEL + "/Top100/Table");
		Assert.Equal(100, top.Count);
		List<int> ratings = top.Select(r => int.Parse(Text(r, "Rating"))).ToList();
		Assert.Equal(ratings.OrderByDescending(r => r), ratings);
		List<PvpRanking> players = BTGameController.Instance.m_pvpC._pvpTop100;
		for (int i = 0; i < top.Count; i++) {
			// The sprite of row i must match the nation of entry i in _pvpTop100, so the table
			// keeps the controller's order.
			Assert.Equal("flags/" + players[i]._nation, top[i].Find("Flag").GetComponent<Image>().sprite.name);
		}
		// Rank 1 earns 1000, up to 3 700, up to 10 500, up to 50 300, up to 100 100.
		string[] rewards = { "1000", "700", "700", "500", "500", "300", "300", "100", "100" };
		// The ranks sit on both sides of each bracket edge; rank r is read from row r - 1.
		int[] ranks = { 1, 2, 3, 4, 10, 11, 50, 51, 100 };
		Assert.Equal(rewards, ranks.Select(r => Text(top[r - 1], "Reward")).ToArray());

		Tap(PANEL + "/Tabs/League");
		Assert.NotNull(Program.Find(LEAGUE));
		Assert.Null(Program.Find(PANEL + "/Top100"));
	}

	// Past FIRST_STAGE50, where the server keeps the diamonds: the first request hands it the count.
	[Fact]
	public void WithNoTicketLeftTheMatchButtonOffersTheRefillForDiamonds() {
		StartNewGame();
		BTLocalUser.Instance.SetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50, true);
		BTLocalUser.Instance.AddToken(TOKEN.DIAMOND, new BTDouble(200));
		Tap("Game/Canvas/HUD/Head/Pvp");
		for (int i = 0; i < 5; i++) {
			Fight();
			Program.Key("escape");
		}
		Assert.Equal("0/5", TextAt(LEAGUE + "/Tickets"));

		Tap(LEAGUE + "/Match");
		// With zero tickets, Match opens the refill dialog instead of the match popup.
		Assert.Null(Program.Find(MATCH));
		Assert.Equal("Refill your league tickets?", TextAt(POPUP + "/CommonDia(Clone)/Desc"));
		Assert.Equal("150", TextAt(POPUP + "/CommonDia(Clone)/Cost"));

		int dia = BTLocalUser.Instance.GetToken(TOKEN.DIAMOND).GetInt1000ForSecure();
		Tap(POPUP + "/CommonDia(Clone)/Confirm");
		Assert.Null(Program.Find(POPUP + "/CommonDia(Clone)"));
		Assert.Equal("5/5", TextAt(LEAGUE + "/Tickets"));
		Assert.Equal(dia - Defs.COST_MAKE_PVP_TICKET_FULL, BTLocalUser.Instance.GetToken(TOKEN.DIAMOND).GetInt1000ForSecure());
	}

	[Fact]
	public void TheSeasonsCloseIsPushedAndItsTop100OpensSorted() {
		// This shortens a season to two seconds; the finally block clears it even if the start
		// throws, so later tests get the default length.
		Environment.SetEnvironmentVariable("BT_LEAGUE_SECONDS", "2");
		try {
			StartNewGame();
			Tap("Game/Canvas/HUD/Head/Pvp");
			// Two seconds covers one season, then up to half a second more is allowed for the
			// pushed close popup.
			Program.Run(2f);
			FramesUntil(() => Program.Find(POPUP + "/Common(Clone)") != null, 0.5f);
		}
		finally {
			Environment.SetEnvironmentVariable("BT_LEAGUE_SECONDS", null);
		}
		Assert.Equal(BTDataManager.Instance.GetLocalizedString("uiPopup" + (int)PopupCommon.DESC.CLOSE_LEAGUE), TextAt(POPUP + "/Common(Clone)/Desc"));
		Program.Key("escape");

		Tap("Game/Canvas/HUD/Head/Pvp");
		Tap(LEAGUE + "/OldTop100");
		// Each 2 s closes one more season: a slow machine may list more than the first.
		int season = Rows(POPUP + "/Old Top100(Clone)/Table").FindIndex(r => Text(r, "Season") == "Season 1 Results");
		Assert.True(season >= 0);
		// The cell is addressed by its position, so the index found among the rows picks that
		// season's cell.
		Tap(POPUP + "/Old Top100(Clone)/Table/CellOldTop100(Clone)#" + season);
		Assert.Equal("Season 1 Results", TextAt(POPUP + "/Show Old Top100(Clone)/Title"));
		List<int> ratings = Rows(POPUP + "/Show Old Top100(Clone)/Table").Select(r => int.Parse(Text(r, "Rating"))).ToList();
		Assert.Equal(99, ratings.Count);
		Assert.Equal(ratings.OrderByDescending(r => r), ratings);
	}

	[Fact]
	public void EachEnemyRelicAddsItsBonusOnce() {
		StartNewGame();
		Tap("Game/Canvas/HUD/Head/Pvp");
		Tap(LEAGUE + "/Match");
		BTPVPController pvp = BTGameController.Instance.m_pvpC;
		// Picks the first relic among ids 0 to 39 whose effect raises attack; First throws if
		// there is none.
		int relic = Enumerable.Range(0, 40).First(i => BTDataManager.Instance.GetRelicInfo(i).Effect == (int)Defs.RELIC_EFFECT.ATK_INCREASE);
		RelicParam param = BTDataManager.Instance.GetRelicInfo(relic);
		// Replacing the list between Match and Fight makes this level-3 relic the enemy's only
		// relic.
		pvp._pvpRelics.Clear();
		pvp._pvpRelics.Add(new PvpEnemyData(relic, 3));

		Tap(MATCH + "/Fight");

		// The expected value is base plus three steps: with EffectV 10 and EffectUp 2, that is 16,
		// not a multiple of it.
		Assert.Equal(param.EffectV + param.EffectUp * 3, BTGameController.Instance.m_enemyC.GetEffectAtk(Defs.SPECIES.HUMAN, false));
	}

	[Fact]
	public void BulgarianAndCzechPlayersGetTheirOwnFlags() {
		StartNewGame();
		Assert.Equal("bg", BTDataManager.Instance.GetNationCode(SystemLanguage.Bulgarian));
		Assert.Equal("cz", BTDataManager.Instance.GetNationCode(SystemLanguage.Czech));
		// Every SystemLanguage value must map to a code that has a sprite under Resources/flags.
		foreach (SystemLanguage language in Enum.GetValues(typeof(SystemLanguage))) {
			string code = BTDataManager.Instance.GetNationCode(language);
			Assert.True(Resources.Load<Sprite>("flags/" + code) != null, "no flag for " + code);
		}
	}
}
