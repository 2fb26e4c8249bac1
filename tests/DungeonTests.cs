using UnityEngine.UI;
using Xunit;
using static TestGame;

// Dungeons as play reaches them: the Dungeon panel, the detail, the fight, its end and the tickets.
public class DungeonTests {
	const string PANEL = "Game/Canvas/Dungeon";
	const string POPUPS = "Game/Canvas/Popup";
	const string DETAIL = POPUPS + "/Dungeon Detail(Clone)";
	const string DIA = POPUPS + "/CommonDia(Clone)";

	static int Tickets() {
		return BTLocalUser.Instance.GetToken(TOKEN.DUNGEON_TICKET).GetInt1000ForSecure();
	}

	static string Sprite(string path) {
		return Program.Find(path).GetComponent<Image>().sprite.name;
	}

	[Fact]
	public void TheDungeonPanelOpensTheDetailOfEachDungeonsPlayableEntry() {
		StartNewGame();

		Program.Tap(PANEL + "/Dungeon0");
		Assert.Equal("Fire Golem 0 <color=#afe245>(Easy)</color>", TextAt(DETAIL + "/Title"));
		Assert.Equal("3", TextAt(DETAIL + "/Reward"));
		Assert.Equal("icons/atk_physic", Sprite(DETAIL + "/IconAtk"));
		Assert.True(Program.Find(DETAIL + "/Enter").GetComponent<Button>().interactable);

		// Dungeon 3's boss attacks with magic; the dungeon bans orcs.
		Program.Key("escape");
		Program.Tap(PANEL + "/Dungeon3");
		Assert.Equal("icons/atk_magic", Sprite(DETAIL + "/IconAtk"));
		Assert.Equal("Orc", TextAt(DETAIL + "/BanMinion"));
	}

	[Fact]
	public void EnteringSpendsATicketAndAWeakDeckIsDefeated() {
		StartNewGame();
		Program.Tap(PANEL + "/Dungeon0");
		Program.Tap(DETAIL + "/Enter");

		Assert.Equal(0, Tickets());
		Assert.Equal("0", TextAt(PANEL + "/Ticket"));
		Assert.Null(Program.Find(DETAIL));
		Assert.Equal(TYPE_INGAME.DUNGEON, BTGameController.Instance.GetTypeIngame());
		// Dungeon 0, entry 0: two of minion 105 and one of minion 0 still to come.
		Assert.Equal("2", TextAt("Game/Canvas/DungeonEnemy/Num0"));
		Assert.Equal("1", TextAt("Game/Canvas/DungeonEnemy/Num1"));
		Assert.Null(Program.Find("Game/Canvas/DungeonEnemy/Num2"));

		FramesUntil(() => Program.Find(POPUPS + "/Result Lose(Clone)") != null, Defs.TIME_DUNGEON_ING + 1);
		Assert.NotNull(Program.Find(POPUPS + "/Result Lose(Clone)"));
		Assert.Equal(TYPE_INGAME.NORMAL, BTGameController.Instance.GetTypeIngame());
		Assert.Null(Program.Find("Game/Canvas/DungeonEnemy"));
		Assert.Equal(0, BTGameController.Instance.m_dungeonC.GetDungeonProgress(0));
	}

	[Fact]
	public void AStrongDeckWinsTheRewardAndTheNextEntryAndASecondStartKeepsThem() {
		string data = StartNewGame();
		foreach (BTItem item in BTGameController.Instance.m_myDeckC.GetAllItemList()) {
			BTMinionData m = (BTMinionData)item;
			m.Reset(m.GetId(), m._index, m._rank, 300, 50, true);
		}
		Program.Tap(PANEL + "/Dungeon0");
		Program.Tap(DETAIL + "/Enter");

		FramesUntil(() => Program.Find(POPUPS + "/Result Win Dungeon(Clone)") != null, Defs.TIME_DUNGEON_ING + 1);
		Assert.Equal("Fire Stone +3", TextAt(POPUPS + "/Result Win Dungeon(Clone)/Reward"));
		Assert.Equal("8", BTLocalUser.Instance.GetToken(TOKEN.SURVIVE_TICKET).GetStringNum());
		Assert.Equal(1, BTGameController.Instance.m_dungeonC.GetDungeonProgress(0));

		Program.Start(data);
		Assert.Equal("8", BTLocalUser.Instance.GetToken(TOKEN.SURVIVE_TICKET).GetStringNum());
		Assert.Equal(1, BTGameController.Instance.m_dungeonC.GetDungeonProgress(0));
		Assert.Equal(0, Tickets());
	}

	// Before the stage 50 tutorial the refill is local; after it the game server spends the diamonds.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void WithNoTicketEnterOffersTheRefillForDiamonds(bool afterStage50) {
		StartNewGame();
		BTLocalUser.Instance.SetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50, afterStage50);
		BTLocalUser.Instance.AssignToken(TOKEN.DUNGEON_TICKET, new BTDouble(0), true);

		Program.Tap(PANEL + "/Dungeon0");
		Program.Tap(DETAIL + "/Enter");
		Assert.Equal(TYPE_INGAME.NORMAL, BTGameController.Instance.GetTypeIngame());
		Assert.Equal("Refill your dungeon tickets?", TextAt(DIA + "/Desc"));
		Assert.Equal("20", TextAt(DIA + "/Cost"));

		int dia = int.Parse(TextAt("Game/Canvas/HUD/Diamond"));
		Program.Tap(DIA + "/Confirm");
		Program.Run(0.2f);
		Assert.Equal(1, Tickets());
		Assert.Equal((dia - 20).ToString(), TextAt("Game/Canvas/HUD/Diamond"));
		Assert.Null(Program.Find(DIA));
		Assert.NotNull(Program.Find(DETAIL));
	}

	// The refills due while the game was closed come at the start, then one per 10 minutes of the
	// wall clock up to the cap (1 + bought extra tickets).
	[Fact]
	public void TicketsRefillWithTimeUpToTheCap() {
		StartNewGame();
		BTLocalUser user = BTLocalUser.Instance;
		user.SetNumBuyShopItem((int)glo_Main.Shop3Item.Shop3Item_0007_global_ticket, 2);
		user.AssignToken(TOKEN.DUNGEON_TICKET, new BTDouble(0), true);
		user.SetLoadedTicketEndTime(TOKEN.DUNGEON_TICKET, Formula.GetUnixTimeStampUTC() - Defs.TIME_REFRESH_DUNGEON_TOKEN + 0.5);
		BTGameController.Instance.m_dungeonC.Init();
		Assert.Equal(1, Tickets());

		Program.Run(1.5f);
		Assert.Equal(2, Tickets());
		Assert.Equal("2", TextAt(PANEL + "/Ticket"));
		double next = BTGameController.Instance.m_dungeonC.GetTicketEndTime() - Formula.GetUnixTimeStampUTC();
		Assert.InRange(next, Defs.TIME_REFRESH_DUNGEON_TOKEN - 2, Defs.TIME_REFRESH_DUNGEON_TOKEN);
	}

	// Only a win at the highest playable entry opens the next one; the tenth step of a difficulty
	// opens the next difficulty, and the last entry of the last difficulty stays the highest.
	[Fact]
	public void AWinOpensTheNextEntryOnlyAtTheProgress() {
		StartNewGame();
		BTDungeonController dungeonC = BTGameController.Instance.m_dungeonC;
		BTDungeonData fire = dungeonC.GetDungeonDatas()[0];
		fire._progress = 9;
		Program.Tap(PANEL + "/Dungeon0");
		Assert.Equal("Fire Golem 9 <color=#afe245>(Easy)</color>", TextAt(DETAIL + "/Title"));

		int[][] wins = { new[] { 9, 0, 10 }, new[] { 0, 0, 10 }, new[] { 0, 1, 11 }, new[] { 9, 5, 59 } };
		foreach (int[] win in wins) {
			if (win[1] == 5) {
				fire._difficulty = 5;
				fire._progress = 9;
			}
			dungeonC.EnterDungeon(0, win[0], win[1]);
			dungeonC.EndDungeon(true);
			Assert.Equal(win[2], dungeonC.GetDungeonProgress(0));
		}

		Program.Key("escape");
		PopupManager.Instance.Show(POPUP.DUNGEON_DETAIL, 1, 1);
		Assert.False(Program.Find(DETAIL + "/Enter").GetComponent<Button>().interactable);
	}
}
