using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

// The quest tab as play/ starts it: open, run, level up, automate, the quest buff, the quest detail,
// the gold help and the offline report of a second start.
public class QuestTests {
	const string QUEST = "Game/Canvas/Quest/Table/QuestElement(Clone)#";
	const string TOP = "Game/Canvas/Quest/TopMenu";
	const string POPUP = "Game/Canvas/Popup/";

	static string Gold() {
		return BTLocalUser.Instance.GetToken(TOKEN.GOLD).GetStringNum();
	}

	// The buttons follow the gold on the next frame.
	static void AddGold(int gold) {
		BTLocalUser.Instance.AddToken(TOKEN.GOLD, new BTDouble(gold));
		EngineHost.Tick(1f / 30f);
	}

	// Gold after spending what a text of the game shows.
	static string GoldLess(string shownCost) {
		BTDouble gold = new BTDouble(BTLocalUser.Instance.GetToken(TOKEN.GOLD));
		gold.Sub(int.Parse(shownCost.Replace(",", "")));
		return gold.GetStringNum();
	}

	[Fact]
	public void QuestsOpenForTheirCostAndOneThatCostsMoreThanTheGoldChangesNothing() {
		StartNewGame();
		AddGold(2900);

		Program.Tap(QUEST + "1/Open");
		Program.Tap(QUEST + "2/Open");
		Assert.Equal("300", Gold());
		Assert.NotNull(Program.Find(QUEST + "2/Upgrade"));

		// The open button of quest 3 (30,000) is disabled; its listener refuses as well.
		Assert.False(Program.Find(QUEST + "3/Open").GetComponent<Button>().interactable);
		Program.Find(QUEST + "3/Open").GetComponent<Button>().onClick.Invoke();
		Assert.Equal("300", Gold());
		Assert.False(BTGameController.Instance.m_questC.GetQuestData(3)._isOpened);
		Assert.NotNull(Program.Find(QUEST + "3/Open"));

		// A started quest shows its progress and the time left.
		Program.Tap(QUEST + "0/Open");
		Program.Tap(QUEST + "0/Start");
		Program.Run(1.5f);
		float progress = Program.Find(QUEST + "0/Slider").GetComponent<Slider>().value;
		Assert.InRange(progress, 0.4f, 0.9f);
		Assert.Matches("^00:00:0[01]$", TextAt(QUEST + "0/Time"));
		Assert.Null(Program.Find(QUEST + "0/Start"));
	}

	[Fact]
	public void LevelUpByOneAndInBulkSpendsTheShownCostAndRaisesLevelAndReward() {
		StartNewGame();
		Program.Tap(QUEST + "0/Open");
		AddGold(1000);

		string gold = GoldLess(TextAt(QUEST + "0/Upgrade/Cost"));
		Program.Tap(QUEST + "0/Upgrade");
		Assert.Equal(gold, Gold());
		Assert.Equal("Lv.2", TextAt(QUEST + "0/Level"));
		Assert.Equal("7", TextAt(QUEST + "0/Reward"));
		Assert.Null(Program.Find(QUEST + "0/Up1"));

		// The third tap within two seconds brings out the bulk button: the levels left to the buff.
		Program.Tap(QUEST + "0/Upgrade");
		Program.Tap(QUEST + "0/Upgrade");
		Assert.Equal("Upgrade +6", TextAt(QUEST + "0/Up1/Unit"));
		gold = GoldLess(TextAt(QUEST + "0/Up1/Cost"));
		Program.Tap(QUEST + "0/Up1");
		Assert.Equal(gold, Gold());
		Assert.Equal("Lv.10", TextAt(QUEST + "0/Level"));
	}

	[Fact]
	public void ReachingTheBuffLevelTurnsTheQuestBuffOnAndRaisesTheQuestGold() {
		StartNewGame();
		AddGold(1000);
		Program.Tap(QUEST + "0/Open");
		Program.Tap(QUEST + "1/Open");
		BTQuestController questC = BTGameController.Instance.m_questC;

		questC.ClickUpgrade(0, 8);
		Assert.Equal("OFF", TextAt(QUEST + "0/BuffOnOff"));
		Assert.Equal("30", TextAt(QUEST + "1/Reward"));

		// Level 10 turns on quest 0's buff, +10% quest gold.
		questC.ClickUpgrade(0, 1);
		Program.Run(0.1f);
		Assert.Equal("ON", TextAt(QUEST + "0/BuffOnOff"));
		Assert.Equal("33", TextAt(QUEST + "1/Reward"));
	}

	[Fact]
	public void BulkButtonsOfferWhatTheGoldCoversOnceTheBuffIsOn() {
		StartNewGame();
		AddGold(2000000);
		Program.Tap(QUEST + "0/Open");
		BTGameController.Instance.m_questC.ClickUpgrade(0, 9);
		Program.Run(0.1f);

		// After the three taps, 1000 levels from level 12 cost 1,537,500 and 10000 cost 150,375,000.
		for (int i = 0; i < 3; i++) {
			Program.Tap(QUEST + "0/Upgrade");
		}
		Assert.Equal("Upgrade +50", TextAt(QUEST + "0/Up1/Unit"));
		Assert.Equal("Upgrade +1000", TextAt(QUEST + "0/Up2/Unit"));
	}

	[Fact]
	public void AutoForGoldAutomatesTheNextQuestWhichThenRestartsByItself() {
		StartNewGame();
		Program.Tap(QUEST + "0/Open");
		AddGold(210);
		Assert.Equal("300", TextAt(TOP + "/Auto/Cost"));

		Program.Tap(TOP + "/Auto");
		Assert.Equal("0", Gold());
		Assert.Equal("Hunt Wolves", TextAt(TOP + "/Name"));
		Assert.Equal("5,000", TextAt(TOP + "/Auto/Cost"));

		// Two runs of three seconds, with no tap between them.
		Program.Run(6.5f);
		Assert.Equal("10", Gold());
		Assert.True(BTGameController.Instance.m_questC.GetQuestData(0)._isAuto);
	}

	// Past stage 50 the server keeps the balance: diamonds it never saw don't count there.
	[Theory]
	[InlineData(false, "1,070")]
	[InlineData(true, "70")]
	public void AutoForDiamondsIsLocalBeforeStage50AndAServerSpendAfter(bool pastStage50, string diamonds) {
		StartNewGame();
		BTLocalUser.Instance.AssignToken(TOKEN.DIAMOND, new BTDouble(100), true);	// without the attendance reward
		BTLocalUser.Instance.SetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50, pastStage50);
		AddGold(200);
		Program.Tap(QUEST + "0/Open");
		Program.Tap(QUEST + "1/Open");

		Program.Tap(TOP + "/AutoDia");
		Program.Run(0.1f);
		Assert.Equal("90", BTLocalUser.Instance.GetToken(TOKEN.DIAMOND).GetStringNum());
		Assert.Equal(1, BTGameController.Instance.m_questC.GetAutoQuestNextIndex());

		// Two taps in one frame buy one automation: the next quest is closed.
		BTLocalUser.Instance.AddToken(TOKEN.DIAMOND, new BTDouble(1000));
		Button autoDia = Program.Find(TOP + "/AutoDia").GetComponent<Button>();
		autoDia.onClick.Invoke();
		autoDia.onClick.Invoke();
		Program.Run(0.1f);
		Assert.Equal(diamonds, BTLocalUser.Instance.GetToken(TOKEN.DIAMOND).GetStringNum());
		Assert.Equal(2, BTGameController.Instance.m_questC.GetAutoQuestNextIndex());
	}

	[Fact]
	public void InfoOpensTheQuestDetailWithItsBuff() {
		StartNewGame();
		Assert.False(Program.Find(QUEST + "0/Info").GetComponent<Button>().interactable);
		Program.Tap(QUEST + "0/Open");

		Program.Tap(QUEST + "0/Info");
		Assert.Equal("Gather Herbs", TextAt(POPUP + "Quest Detail(Clone)/Name"));
		Assert.Equal("Lv.1", TextAt(POPUP + "Quest Detail(Clone)/Level"));
		Assert.Equal("Quest Gold: 10% (Lv.10)", TextAt(POPUP + "Quest Detail(Clone)/Buff"));
		Assert.Equal("OFF", TextAt(POPUP + "Quest Detail(Clone)/BuffOnOff"));
	}

	[Fact]
	public void GoldDescExplainsTheLettersOfBigNumbers() {
		StartNewGame();

		Program.Tap("Game/Canvas/HUD/GoldDesc");
		Assert.Equal(BTDataManager.Instance.GetLocalizedString("uiPopup62"), TextAt(POPUP + "Common(Clone)/Desc"));
	}

	// What a pause of that many seconds after the save leaves behind: every time the save holds is
	// that much older.
	static void AgeTheSave(double seconds) {
		byte[] save = Convert.FromBase64String(PlayerPrefs.GetString("dat4"));
		double now = Formula.GetUnixTimeStampUTC();
		for (int i = 0; i + 8 <= save.Length; i++) {
			double time = BitConverter.ToDouble(save, i);
			if (Math.Abs(time - now) < 86400) {
				BitConverter.GetBytes(time - seconds).CopyTo(save, i);
			}
		}
		SAVELOAD_4.OverWriteUserData(Convert.ToBase64String(save));
	}

	// One stage per ten minutes, gold of whole automated runs at 60%, both up to twelve hours.
	[Theory]
	[InlineData(true, 3600, "ReportOfflineMarchAndGold(Clone)", "+6 stages", "3,600")]
	[InlineData(true, 86400, "ReportOfflineMarchAndGold(Clone)", "+72 stages", "43,200")]
	[InlineData(true, 300, "ReportGold(Clone)", null, "300")]
	[InlineData(false, 3600, "ReportOfflineMarch(Clone)", "+6 stages", null)]
	public void ASecondStartAfterAPauseReportsTheGoldAndStagesOfThePause(bool auto, double pause, string popup, string stages, string gold) {
		string data = StartNewGame();
		Program.Tap(QUEST + "0/Open");
		if (auto) {
			Program.Tap(TOP + "/AutoDia");
		}
		BTLocalUser.Instance.SaveMB();
		AgeTheSave(pause);

		Program.Start(data);
		if (stages != null) {
			Assert.Equal(stages, TextAt(POPUP + popup + "/Stage"));
			Assert.Equal(1 + int.Parse(stages.Split(' ')[0]), BTLocalUser.Instance.GetCurrentFloor());
		}
		if (gold != null) {
			Assert.Equal(gold, TextAt(POPUP + popup + "/Gold"));
			Assert.Equal(new BTDouble(90 + int.Parse(gold.Replace(",", ""))).GetStringNum(), Gold());
		}
	}
}
