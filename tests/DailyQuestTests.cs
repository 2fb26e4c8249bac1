/*
 * Checks daily quests (badge, popup rows, kill progress, claims, cancelling and the timed refill)
 * and the attendance reward on the started game scene. The local StartNewGame takes precedence
 * over TestGame's inside this class, so tests that call it begin with the attendance effect gone.
 * FinishFirstQuestByKilling rewrites quest 0 so that one battle kill completes it with known
 * rewards. Token amounts are compared as BTDouble data strings. The save tests call Program.Start
 * again on the same data folder.
 */
using System.Linq;
using UnityEngine.UI;
using Xunit;
using static TestGame;

// Daily quests (HUD button, popup, kills, claim, cancel, refill, badge) and the attendance reward.
public class DailyQuestTests {
	const string BUTTON = "Game/Canvas/HUD/Head/DailyQuest";
	const string POPUP = "Game/Canvas/Popup/Daily Quest(Clone)";
	const string CELL = POPUP + "/Table/CellDailyQuest(Clone)";
	const string FX_QUEST = "Game/Canvas/Popup/FxRewardDailyQuest(Clone)";
	const string FX_ATTEND = "Game/Canvas/Popup/FxReward(Clone)";

	static BTDailyQuestController Daily { get { return BTGameController.Instance.m_dailyQuestC; } }

	/// <summary>
	/// Inside this class, calls come here rather than to TestGame's method. It waits up to 3 for
	/// the attendance effect to close before returning the data folder.
	/// </summary>
	static string StartNewGame() {
		string data = TestGame.StartNewGame();
		FramesUntil(() => Program.Find(FX_ATTEND) == null, 3);
		return data;
	}

	static bool BadgeOn() {
		return Program.Find(BUTTON + "/Badge").GetComponent<Image>().color.a > 0;
	}

	static int Rows() {
		return Program.Find(POPUP + "/Table").GetComponentsInChildren<CellDailyQuest>().Length;
	}

	static string Dia() {
		return BTLocalUser.Instance.GetToken(TOKEN.DIAMOND).GetData();
	}

	/// <summary>
	/// Adds through BTDouble, so the expected value has the same string format as the token's data.
	/// </summary>
	static string Plus(string num, int add) {
		BTDouble sum = new BTDouble(num);
		sum.Add(add);
		return sum.GetData();
	}

	// Points quest 0 at an enemy of the running floor, one kill to go, and lets the battle kill it.
	static DailyQuest FinishFirstQuestByKilling() {
		BTMinion enemy = null;
		// The assignment inside the lambda keeps the enemy found, and the wait stops once any
		// living enemy exists.
		FramesUntil(() => (enemy = BTGameController.Instance.m_allObjects.GetComponentsInChildren<BTMinion>()
			.FirstOrDefault(m => m.IsAlive() && m.GetAllyIndex() == Defs.BTALLY_TYPE.ENEMY)) != null, 30);
		DailyQuest dq = Daily.GetDailyQuest(0);
		// Retargets quest 0's first goal at that enemy's kind with one kill needed. The rewards
		// are fixed at 15 diamonds and gold worth 30 seconds of quest rewards, so the claim test
		// can check exact amounts.
		dq._dqd._mindex0 = enemy.GetIndex();
		dq._dqd._num0 = 1;
		dq._dqd._rewardDia = 15;
		dq._dqd._rewardGold = 30;
		// The enemy dies in the normal battle, and the kill counts because it matches _mindex0.
		FramesUntil(() => dq._isDone, 60);
		Assert.True(dq._isDone);
		return dq;
	}

	[Fact]
	public void TheHudButtonListsTheDaysQuestsWithTheirProgress() {
		StartNewGame();
		// A fresh day's quests light the badge, and opening the popup turns it off.
		Assert.True(BadgeOn());

		Program.Tap(BUTTON);

		Assert.Equal(3, Rows());
		Assert.Equal("0/" + Daily.GetDailyQuest(0)._dqd._num0, TextAt(CELL + "/Minion0/Progress"));
		Assert.Equal(Daily.GetDailyQuest(0)._dqd._rewardDia.ToString(), TextAt(CELL + "/Dia"));
		Assert.Equal(BTDataManager.Instance.GetLocalizedString("uiGetNewDailyQuests"), TextAt(POPUP + "/Desc"));
		// Quest 0 has no kills yet, so its reward button is disabled.
		Assert.False(Program.Find(CELL + "/Reward").GetComponent<Button>().interactable);
		Assert.False(BadgeOn());
	}

	[Fact]
	public void KillsCompleteAQuestWhoseClaimPaysItsRewardWithTheEffect() {
		StartNewGame();
		Program.Tap(BUTTON);
		// Opening and closing the popup clears the badge, so when it comes back it is because of
		// the finished quest.
		Program.Key("escape");
		Assert.False(BadgeOn());

		DailyQuest dq = FinishFirstQuestByKilling();
		Assert.True(BadgeOn());

		// Expected gold is the current balance plus 30 times the quest rewards per second,
		// matching _rewardGold 30.
		BTDouble gold = new BTDouble(BTLocalUser.Instance.GetToken(TOKEN.GOLD));
		BTDouble reward = BTGameController.Instance.m_questC.GetLastRewardsPer1Sec();
		reward.Multiple(30);
		gold.Add(reward);
		string dia = Dia();
		Program.Tap(BUTTON);
		Assert.Equal("1/1", TextAt(CELL + "/Minion0/Progress"));
		Program.Tap(CELL + "/Reward");

		Assert.Equal(gold.GetData(), BTLocalUser.Instance.GetToken(TOKEN.GOLD).GetData());
		Assert.Equal(Plus(dia, 15), Dia());
		Assert.Equal("15", TextAt(FX_QUEST + "/Dia"));
		Assert.Equal(reward.GetStringNum(), TextAt(FX_QUEST + "/Gold/Value"));
		Assert.DoesNotContain(dq, Daily._dailyQuestList);
		Assert.Equal(2, Rows());
		// The claim leaves one slot empty, and the description counts down its refill from 8 hours
		// (28800 s). A few frames in, it reads 07:59:5x.
		Assert.StartsWith(BTDataManager.Instance.GetLocalizedString("uiRemainTime") + ": 07:59:5", TextAt(POPUP + "/Desc"));
		FramesUntil(() => false, 2.6f);
		Assert.Null(Program.Find(FX_QUEST));
	}

	[Fact]
	public void AQuestNotDoneIsNotPaidACancelledOneIsAndTheEmptySlotsRefillWithTime() {
		string data = StartNewGame();
		Program.Tap(BUTTON);
		DailyQuest first = Daily.GetDailyQuest(0);
		string gold = BTLocalUser.Instance.GetToken(TOKEN.GOLD).GetData();
		string dia = Dia();

		// Invoking onClick directly ignores interactable. The unfinished quest's claim pays
		// nothing and all three rows stay.
		Program.Find(CELL + "/Reward").GetComponent<Button>().onClick.Invoke();
		Assert.Equal(3, Rows());
		Program.Tap(CELL + "/Cancel");

		Assert.DoesNotContain(first, Daily._dailyQuestList);
		Assert.Equal(2, Rows());
		Assert.Equal(gold, BTLocalUser.Instance.GetToken(TOKEN.GOLD).GetData());
		Assert.Equal(dia, Dia());
		// Cancelling starts the same refill timer of 28800 seconds.
		Assert.InRange(Daily.GetRemainTime(), 28790, 28800);

		// The save keeps the two quests and the refill time.
		Program.Start(data);
		Assert.Equal(2, Daily.GetNumDailyQuest());
		// The window is 10 seconds wider to allow for the time the restart takes.
		Assert.InRange(Daily.GetRemainTime(), 28780, 28800);
		Assert.False(BadgeOn());

		// Restarting the daily controller's upgrade timer with zero time makes the refill due. A
		// short wait later, the badge shows and the popup lists three quests again.
		Daily.GetComponent<BTUpgradeController>().StartUpgradeWithRemainTime(0, 0);
		FramesUntil(() => false, 0.1f);
		Assert.True(BadgeOn());
		Program.Tap(BUTTON);
		Assert.Equal(3, Rows());
	}

	[Fact]
	public void AfterStage50TheServerPaysTheQuestsDiamonds() {
		StartNewGame();
		BTLocalUser.Instance.SetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50, true);
		FinishFirstQuestByKilling();
		string dia = Dia();

		Program.Tap(BUTTON);
		Program.Tap(CELL + "/Reward");
		// After stage 50 the claim goes through the server, so the test waits for the effect
		// before checking diamonds.
		FramesUntil(() => Program.Find(FX_QUEST) != null, 1);

		Assert.Equal(Plus(dia, 15), Dia());
		Assert.Equal("15", TextAt(FX_QUEST + "/Dia"));
	}

	[Fact]
	public void TheAttendanceRewardComesOnTheFirstStartOfADayOnly() {
		string data = NewDataFolder();
		Program.Start(data);
		// The attendance pays 10 diamonds, formatted into the localized description.
		Assert.Equal(string.Format(BTDataManager.Instance.GetLocalizedString("uiDailyRewardDesc"), 10), TextAt(FX_ATTEND + "/Desc"));
		FramesUntil(() => false, 2.5f);
		Assert.Null(Program.Find(FX_ATTEND));
		string dia = Dia();

		Program.Start(data);
		Assert.Null(Program.Find(FX_ATTEND));
		Assert.Equal(dia, Dia());

		// The next day, before and after stage 50 (then through the server).
		BTLocalUser.Instance.SetLoadedTimeAttendReward(Formula.GetUnixTimeStampUTC() - 86400);
		BTGameController.Instance.m_boxC.Init();
		BTGameController.Instance.m_boxC.CheckAttendReward();
		Assert.NotNull(Program.Find(FX_ATTEND));
		Assert.Equal(Plus(dia, 10), Dia());

		BTLocalUser.Instance.SetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50, true);
		BTLocalUser.Instance.SetLoadedTimeAttendReward(Formula.GetUnixTimeStampUTC() - 86400);
		BTGameController.Instance.m_boxC.Init();
		BTGameController.Instance.m_boxC.CheckAttendReward();
		// Across the two simulated days the server-paid second reward brings the gain to 20.
		FramesUntil(() => false, 0.1f);
		Assert.Equal(Plus(dia, 20), Dia());
	}
}
