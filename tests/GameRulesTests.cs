/*
 * Checks core rules on a started game: BTLocalUser's own big-number checks, moving up after a win
 * and down after a loss, and a quest's payout.
 */
using System.Reflection;
using UnityEngine;
using Xunit;
using static TestGame;

// The rules the start rests on: the big numbers, the battle's two outcomes and a quest run.
public class GameRulesTests {
	const string QUEST0 = "Game/Canvas/Quest/Table/QuestElement(Clone)";

	[Fact]
	public void BTLocalUsersOwnChecksOfTheBigNumbersPass() {
		StartNewGame();
		// Both non-public check methods are called through reflection. Any error they log raises
		// EngineHost.ErrorCount, so the count must not change.
		int errors = EngineHost.ErrorCount;

		foreach (string check in new[] { "TestBTNumber", "TestBTDouble" }) {
			typeof(BTLocalUser).GetMethod(check, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(BTLocalUser.Instance, null);
		}

		Assert.Equal(errors, EngineHost.ErrorCount);
	}

	[Fact]
	public void AWonFloorLeadsToTheNextAndALostOneBackToThePrevious() {
		StartNewGame();

		FramesUntil(() => BTLocalUser.Instance.GetCurrentFloor() == 2, 120);
		Assert.Equal(2, BTLocalUser.Instance.GetCurrentFloor());
		Assert.Equal(2, BTLocalUser.Instance.GetMaxThisTimeStage());

		BTLocalUser.Instance.SetCurrentFloor(30);
		BTGameController.Instance.StartFloor();
		// The starting deck loses floor 30, which drops the player one floor, to 29.
		FramesUntil(() => BTLocalUser.Instance.GetCurrentFloor() != 30, 300);
		Assert.Equal(29, BTLocalUser.Instance.GetCurrentFloor());
	}

	[Fact]
	public void AStartedQuestPaysItsRewardWhenItsTimeIsUp() {
		StartNewGame();
		Program.Tap(QUEST0 + "/Open");
		BTDouble gold = new BTDouble(BTLocalUser.Instance.GetToken(TOKEN.GOLD));

		Program.Tap(QUEST0 + "/Start");
		Program.Run(BTDataManager.Instance.GetQuestInfo(0).Time + 1);

		// The reward is built from the quest's RewardF and RewardJ pair and added to the balance
		// read before Start.
		gold.Add(new BTDouble(BTDataManager.Instance.GetQuestInfo(0).RewardF, BTDataManager.Instance.GetQuestInfo(0).RewardJ));
		Assert.Equal(gold.GetData(), BTLocalUser.Instance.GetToken(TOKEN.GOLD).GetData());
	}
}
