/*
 * Checks the HUD on the started game: token counters and their fly-in gains, the dim toggle, hit
 * point and stage bars, the offer wall's choice by language, saving on going to the background,
 * and leaderboard posting. BarScale reads a bar's fill as the x scale of its child named Bar,
 * which the bar test compares with the Defs.SIZE_HP_BAR sizes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

// The HUD widgets, the offer wall, the app's pause and the leaderboard, through the game scene as
// play/ starts it.
public class HudTests {
	const string HUD = "Game/Canvas/HUD/";

	static float BarScale(Transform bar) {
		return bar.Find("Bar").localScale.x;
	}

	[Fact]
	public void TheHudShowsEachTokenAndAGainFliesIn() {
		StartNewGame();
		BTLocalUser user = BTLocalUser.Instance;

		Assert.Equal("0", TextAt(HUD + "Honor"));
		Assert.Equal(user.GetToken(TOKEN.MEDAL).GetStringNum(), TextAt(HUD + "Medal"));
		// The gold fly-in label starts empty.
		Assert.Equal("", TextAt(HUD + "GetGold"));

		// A finished quest pays its gold; spending (the quest's opening) shows no fly-in.
		Program.Tap("Game/Canvas/Quest/Table/QuestElement(Clone)/Open");
		Assert.Equal("", TextAt(HUD + "GetGold"));
		string gold = user.GetToken(TOKEN.GOLD).GetStringNum();
		BTGameController.Instance.m_questC.CompleteQuest(0);
		Assert.NotEqual(gold, TextAt(HUD + "Gold"));
		Assert.StartsWith("+", TextAt(HUD + "GetGold"));
		// The gold gain plays through the GET trigger on the label's Animator.
		Assert.Equal("GET", Program.Find(HUD + "GetGold").GetComponent<Animator>().LastTrigger);

		user.AddToken(TOKEN.HONOR, new BTDouble(15));
		Assert.Equal("15", TextAt(HUD + "Honor"));
		Assert.Equal("+15", TextAt(HUD + "GetHonor"));

		// Adding nothing only refreshes the counters.
		user.AddToken(TOKEN.DIAMOND, new BTDouble(0));
		Assert.Equal("", TextAt(HUD + "GetDiamond"));
	}

	[Fact]
	public void TheLowBatteryToggleDimsAndClearsTheScreen() {
		StartNewGame();
		Image dim = Program.Find(HUD + "Dim").GetComponent<Image>();

		Program.Tap(HUD + "LowBattery");
		Assert.Equal(new Color(0.17f, 0.11f, 0.035f, 1f), dim.color);
		Program.Tap(HUD + "LowBattery");
		Assert.Equal(Color.clear, dim.color);
	}

	[Fact]
	public void TheBarsFollowTheHitPointsAndTheEnemiesLeft() {
		StartNewGame();
		BTGameController gc = BTGameController.Instance;
		BTBaseActor hero = gc.GetHero();
		Transform heroBar = hero.transform.GetChild(0);
		// The hero's bar is its first child and starts full, at the BIG size.
		Assert.Equal((float)Defs.SIZE_HP_BAR.BIG, BarScale(heroBar));

		// Taking a quarter of the HP off scales the bar to 0.75 of BIG, to three decimals.
		hero.Damage(hero.GetHP() / 4);
		Assert.Equal(0.75f * (float)Defs.SIZE_HP_BAR.BIG, BarScale(heroBar), 3);

		// The floor's enemies come one by one; each one beaten takes its share off the stage bar.
		int numEnemies = 0;
		// Stage 1's enemy total is the sum of each entry's _mNum.
		foreach (StageMinion s in BTDataManager.Instance.GetStageMinions(1)) {
			numEnemies += s._mNum;
		}
		BTBaseActor enemy = null;
		// Ticks up to 300 frames until DetectRandomEnemy finds a target. If none turns up, enemy
		// stays null and the next assert fails.
		for (int i = 0; i < 300 && !gc.DetectRandomEnemy(hero, true, out enemy); i++) {
			EngineHost.Tick(1f / 30f);
		}
		Assert.NotNull(enemy);
		Transform stageBar = Program.Find(HUD + "StageBar").transform;
		float before = BarScale(stageBar);
		enemy.Damage(enemy.GetHP() / 2);
		Assert.Equal(0.5f * (float)Defs.SIZE_HP_BAR.NORMAL, BarScale(enemy.transform.GetChild(0)), 3);
		// Half damage shrinks the enemy's NORMAL bar but leaves the stage bar alone. Only a death
		// takes TOO_BIG divided by the enemy count off it; with six enemies that is a sixth of
		// TOO_BIG.
		Assert.Equal(before, BarScale(stageBar));
		enemy.Damage(enemy.GetHP());
		Assert.Equal(before - (float)Defs.SIZE_HP_BAR.TOO_BIG / numEnemies, BarScale(stageBar), 3);
	}

	[Fact]
	public void TheOfferWallIsNasUnderKoreanAndTapjoyOtherwise() {
		StartNewGame();
		// Clearing the last device id lets the test tell whether Nas was opened.
		Nas.Plugin.Instance.LastOpenedDeviceId = null;
		BTTapJoyHandler tapjoy = Program.Find("Game/TapjoyUnity").GetComponent<BTTapJoyHandler>();

		PlayerPrefs.SetInt("lang", (int)LANGUAGE.ENGLISH);
		Program.Tap(HUD + "WallAd");
		Assert.Equal(1, tapjoy._numShowOfferWall);
		Assert.Null(Nas.Plugin.Instance.LastOpenedDeviceId);

		PlayerPrefs.SetInt("lang", (int)LANGUAGE.KOREA);
		Program.Tap(HUD + "WallAd");
		// Under Korean the Tapjoy count stays at 1, and Nas receives the device id instead.
		Assert.Equal(1, tapjoy._numShowOfferWall);
		Assert.Equal(BTLambdaAPI.GetDeviceId(), Nas.Plugin.Instance.LastOpenedDeviceId);
	}

	[Fact]
	public void GoingToTheBackgroundSavesAndPausesTheAds() {
		string data = StartNewGame();
		BTLocalUser.Instance.SetCurrentFloor(9);
		List<string> logs = new List<string>();
		Application.LogCallback onLog = (condition, stack, type) => logs.Add(condition);
		Application.logMessageReceived += onLog;
		Program.Key("home");
		Application.logMessageReceived -= onLog;

		// Going home must log a pause and then a resume, in that order; other log lines are
		// ignored.
		Assert.Equal(new List<string> { "[Vungle] pause", "[Vungle] resume" }, logs.FindAll(l => l.StartsWith("[Vungle]")));
		Program.Start(data);
		Assert.Equal(9, BTLocalUser.Instance.GetCurrentFloor());
	}

	[Fact]
	public void OnlyABestStageOverAllRebirthsIsPostedToTheLeaderboard() {
		StartNewGame();
		BTLocalUser user = BTLocalUser.Instance;
		BTFloorController floor = BTGameController.Instance.m_floorC;
		// Resetting the posted score to 0 shows whether a post happens.
		BTPlayGameManager.Instance._scoreMaxStage = 0;

		user.SetScore_maxStage(100);
		floor.GoNextFloor();
		// With a best of 100 stored, advancing from floor 1 posts nothing and keeps 100.
		Assert.Equal(0, BTPlayGameManager.Instance._scoreMaxStage);
		Assert.Equal(100, user.GetScore_maxStage());

		user.SetCurrentFloor(100);
		floor.GoNextFloor();
		// From floor 100 the next floor beats the stored best, so the new floor is both posted and
		// stored.
		Assert.True(user.GetCurrentFloor() > 100);
		Assert.Equal(user.GetCurrentFloor(), BTPlayGameManager.Instance._scoreMaxStage);
		Assert.Equal(user.GetCurrentFloor(), user.GetScore_maxStage());
	}
}
