/*
 * Starts the game on fresh or reused data folders and checks the new player, the language choice,
 * saving on the back key and loading older save formats. Player writes the state a save must
 * restore as one string. Tests take it before a restart and compare it with the one taken after.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

// The game as play/ starts it: the game scene view on a data folder of the test's own.
public class GameStartTests {
	const string HUD = "Game/Canvas/HUD";
	const string QUEST0 = "Game/Canvas/Quest/Table/QuestElement(Clone)";
	const string EXIT = "Game/Canvas/Popup/Exit(Clone)";

	// What a save must bring back: tokens, floor and the minions with their state.
	static string Player() {
		BTLocalUser user = BTLocalUser.Instance;
		// Minions are sorted as strings, so their order in the deck list does not affect the
		// comparison.
		IEnumerable<string> minions = BTGameController.Instance.m_myDeckC.GetAllItemList()
			.Select(m => (BTMinionData)m)
			.Select(m => string.Format("{0}:{1}:{2}:{3}:{4}:{5}", m.GetId(), m._index, m._rank, m._level, m._reinforce.GetValue(), m._isOnDeck))
			.OrderBy(s => s);
		return string.Format("gold {0} dia {1} floor {2} id {3} minions {4}", user.GetToken(TOKEN.GOLD).GetData(),
			user.GetToken(TOKEN.DIAMOND).GetData(), user.GetCurrentFloor(), user.GetUserId(), string.Join(",", minions));
	}

	[Fact]
	public void FirstStartMakesANewPlayerAndShowsItsTokens() {
		StartNewGame();

		Assert.True(BTGameController.IsInited());
		Assert.Equal(1, BTLocalUser.Instance.GetCurrentFloor());
		Assert.Equal("100", TextAt(HUD + "/Gold"));
		Assert.Equal(BTLocalUser.Instance.GetToken(TOKEN.DIAMOND).GetStringNum(), TextAt(HUD + "/Diamond"));
		List<int> deck = BTGameController.Instance.m_myDeckC.GetAllItemList().Where(m => m._isOnDeck).Select(m => m._index).OrderBy(i => i).ToList();
		Assert.Equal(new List<int> { 6, 16, 39, 81 }, deck);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void BalanceDataSetsTheFirstQuestsCost() {
		Program.Start(NewDataFolder());

		Assert.Equal("10", TextAt(QUEST0 + "/Open/Cost"));
		Program.Tap(QUEST0 + "/Open");
		// Opening quest 0 costs 10, leaving 90 of the starting 100 gold.
		Assert.Equal("90", TextAt(HUD + "/Gold"));
	}

	[Fact]
	public void FirstStartPicksTheLanguageOfTheSystem() {
		EngineHost.SystemLanguage = SystemLanguage.Japanese;
		Program.Start(NewDataFolder());
		// The language is set back right after the start so it does not carry into other tests;
		// the game's choice stays in the PlayerPrefs key lang.
		EngineHost.SystemLanguage = SystemLanguage.English;

		Assert.Equal((int)LANGUAGE.JAPAN, PlayerPrefs.GetInt("lang", -1));
		Assert.Equal("薬草採取", TextAt(QUEST0 + "/Name"));
	}

	[Fact]
	public void BackKeySavesAndOpensExitAndASecondStartLoadsTheSave() {
		string data = NewDataFolder();
		Program.Start(data);
		// The first start's attendance reward closes itself after 2.5 s of game time.
		for (int i = 0; i < 90; i++) EngineHost.Tick(1f / 30f);
		Program.Tap(QUEST0 + "/Open");
		BTLocalUser.Instance.SetCurrentFloor(7);
		string player = Player();
		bool bannerShown = false;
		// The handler records whether any message during the key press contained "show banner",
		// and it is removed right after.
		Application.LogCallback onLog = (condition, stack, type) => bannerShown |= condition.Contains("show banner");
		Application.logMessageReceived += onLog;
		Program.Key("escape");
		Application.logMessageReceived -= onLog;

		Assert.True(bannerShown);
		Assert.NotNull(Program.Find(EXIT));
		Program.Tap(EXIT + "/Exit");
		Assert.True(EngineHost.QuitRequested);

		Program.Start(data);
		Assert.Equal(player, Player());
		Assert.Equal("90", TextAt(HUD + "/Gold"));
	}

	[Theory]
	[InlineData(0, false)]
	[InlineData(0, true)]
	[InlineData(1, false)]
	[InlineData(1, true)]
	[InlineData(2, false)]
	[InlineData(2, true)]
	[InlineData(3, false)]
	[InlineData(3, true)]
	public void AnOlderSaveFormatLoadsIntoTheSamePlayer(int version, bool temporaryCopy) {
		string data = NewDataFolder();
		Program.Start(data);
		Program.Tap(QUEST0 + "/Open");
		BTLocalUser.Instance.SetCurrentFloor(12);
		string player = Player();

		bool ok;
		string saved;
		// Writes the current player in the chosen format; SaveUserData reports success through ok.
		switch (version) {
		case 0: saved = SAVELOAD_0.SaveUserData(out ok, true); break;
		case 1: saved = SAVELOAD_1.SaveUserData(out ok, true); break;
		case 2: saved = SAVELOAD_2.SaveUserData(out ok, true); break;
		default: saved = SAVELOAD_3.SaveUserData(out ok, true); break;
		}
		Assert.True(ok);
		if (temporaryCopy) {
			switch (version) {
			case 0: SAVELOAD_0.OverWriteUserData(saved); break;
			case 1: SAVELOAD_1.OverWriteUserData(saved); break;
			case 2: SAVELOAD_2.OverWriteUserData(saved); break;
			default: SAVELOAD_3.OverWriteUserData(saved); break;
			}
			// The temporary-copy case also overwrites with that format and sets imtmp_0 to the
			// version plus one, for example 1 for format 0.
			PlayerPrefs.SetInt("imtmp_0", version + 1);
		}
		// With dat4 removed, the start must rebuild the same player from what the older format
		// wrote.
		PlayerPrefs.DeleteKey("dat4");

		Program.Start(data);
		Assert.Equal(player, Player());
	}
}
