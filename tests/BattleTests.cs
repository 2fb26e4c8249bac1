/*
 * Drives the started game scene frame by frame and checks the battle through the scene tree and
 * the game's singletons. Tree walks a transform's whole subtree, and OnField, KindsThatHit and
 * CheckNewHitsTurnWithTheirArrow build on it to read minions, weapon views and hit effects under
 * the Field node. Each test starts a game with StartNewGame and then advances frames with
 * FramesUntil until a condition holds or the given limit runs out. It then asserts on floor, HUD
 * text and controller state. The save-based tests call Program.Start again on the same data folder
 * to check what was kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

// The battle floor by floor, the curtain with the stage skip, 5x speed and the rebirth, through the game scene as
// play/ starts it.
public class BattleTests {
	/// <summary>
	/// Scene paths in the slash-separated form that Program.Find takes, counted from the root
	/// object.
	/// </summary>
	const string FIELD = "Game/Field";
	const string STAGE = "Game/Canvas/HUD/Head/Stage";
	const string POPUP = "Game/Canvas/Popup";

	/// <summary>
	/// Yields the transform itself first and then each child's subtree in child order, recursing
	/// lazily. Inactive children are included, which is why OnField filters on activeSelf.
	/// </summary>
	static IEnumerable<Transform> Tree(Transform t) {
		yield return t;
		for (int i = 0; i < t.childCount; i++) {
			foreach (Transform c in Tree(t.GetChild(i))) {
				yield return c;
			}
		}
	}

	static List<BTMinion> OnField(Defs.BTALLY_TYPE side) {
		// Takes minions at any depth under Field, not only its direct children. Transforms without
		// a BTMinion give null and are dropped before the other calls run on them.
		return Tree(Program.Find(FIELD).transform).Select(t => t.GetComponent<BTMinion>())
			.Where(m => m != null && m.gameObject.activeSelf && m.IsAlive() && m.GetAllyIndex() == side).ToList();
	}

	// The weapon kinds (views under Field) whose shot has hit: an arrow's hit effect or a bolt played its trigger.
	static HashSet<string> KindsThatHit() {
		HashSet<string> kinds = new HashSet<string>();
		Transform field = Program.Find(FIELD).transform;
		// Only Field's direct children count as weapon views, but the search for a fired trigger
		// covers each view's whole subtree, so an Animator on a nested child also counts.
		for (int i = 0; i < field.childCount; i++) {
			Transform weapon = field.GetChild(i);
			if (Tree(weapon).Select(t => t.GetComponent<Animator>()).Any(a => a != null && (a.Triggers.Contains("hit") || a.Triggers.Contains("bolt")))) {
				// Unity names instantiated objects with a trailing "(Clone)". Stripping it gives
				// the prefab name, which the weapon test compares against.
				kinds.Add(weapon.name.Replace("(Clone)", ""));
			}
		}
		return kinds;
	}

	// A hit effect that has just played stands turned as its arrow, which stops at the hit. (A new arrow cloned by a
	// pool carries a copy of its origin's effect: it is only counted from the frame it is seen.)
	static void CheckNewHitsTurnWithTheirArrow(Dictionary<BTHit, int> hits) {
		foreach (BTHit hit in Tree(Program.Find(FIELD).transform).Select(t => t.GetComponent<BTHit>()).Where(h => h != null)) {
			// The number of triggers this effect's Animator has recorded. A rise since the last
			// call means it played in between.
			int count = hit.GetComponent<Animator>().Triggers.Count;
			// TryGetValue fails for an effect seen for the first time. A pooled clone's inherited
			// trigger history therefore only sets its baseline and is never checked on that frame.
			if (hits.TryGetValue(hit, out int before) && count > before) {
				// At the moment of the hit, the effect's world rotation must equal that of its
				// parent arrow.
				Assert.Equal(hit.transform.parent.rotation, hit.transform.rotation);
			}
			// The count is stored on every call, so the next call compares only against this
			// frame.
			hits[hit] = count;
		}
	}

	[Fact]
	public void FloorsRiseWithBothSidesAndShotsOnTheFieldAndTheStageInTheHead() {
		StartNewGame();
		// The flags only ever turn true, so a sighting on any earlier frame counts even if that
		// side or the arrow is gone by the end.
		bool enemies = false, minions = false, shots = false;
		FramesUntil(() => {
			enemies |= OnField(Defs.BTALLY_TYPE.ENEMY).Count > 0;
			minions |= OnField(Defs.BTALLY_TYPE.ALLIANCE).Count > 0;
			// Arrow clones sit directly under Field, so the direct path finds any arrow in flight.
			shots |= Program.Find(FIELD + "/arrow(Clone)") != null;
			// The wait stops as soon as floor 3 begins. The floor from the user data and the stage
			// label in the HUD are then both asserted.
			return BTLocalUser.Instance.GetCurrentFloor() == 3;
		}, 120);

		Assert.True(enemies && minions && shots);
		Assert.Equal(3, BTLocalUser.Instance.GetCurrentFloor());
		Assert.Equal("STAGE 3", TextAt(STAGE));
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void EveryWeaponKindOfTheBalanceDataFliesAndHits() {
		StartNewGame();
		// One view prefab per weapon kind. The test pairs view k with a ranged minion whose
		// AtkIndex is k.
		GameObject[] views = BTGameController.Instance.m_prefabWeapons;
		List<BTItem> deck = BTGameController.Instance.m_myDeckC.GetAllItemList().Where(m => m._isOnDeck).ToList();
		Dictionary<BTHit, int> hits = new Dictionary<BTHit, int>();

		// Stage 22 sends melee enemies only: every shot on the field but the hero's is the deck's.
		for (int first = 0; first < views.Length; first += deck.Count) {
			for (int k = first; k < Math.Min(first + deck.Count, views.Length); k++) {
				// First throws if no ranged minion has attack index k, so the balance data needs
				// at least one for every view.
				deck[k - first]._index = Enumerable.Range(0, BTDataManager.Instance.GetTotalMinionCount())
					.First(i => BTDataManager.Instance.GetMinionInfo(i).IsRanger != 0 && BTDataManager.Instance.GetMinionInfo(i).AtkIndex == k);
			}
			// Setting the floor and calling StartFloor begins stage 22 again for each batch, with
			// the reassigned indices.
			BTLocalUser.Instance.SetCurrentFloor(22);
			BTGameController.Instance.StartFloor();
			// Take stops at the end of the array, so the last batch expects only the views that
			// are left.
			HashSet<string> expected = new HashSet<string>(views.Skip(first).Take(deck.Count).Select(v => v.name));
			FramesUntil(() => {
				CheckNewHitsTurnWithTheirArrow(hits);
				// The wait ends once every kind in the batch has hit. Other kinds, such as the
				// hero's, may also appear without failing it.
				return expected.IsSubsetOf(KindsThatHit());
			}, 60);
			// xUnit's Subset takes the superset first. This repeats the wait's condition, so a
			// timeout fails here.
			Assert.Subset(KindsThatHit(), expected);
		}
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void PoisonDealsItsValueOverItsTimeAndStunHoldsAMinionForItsTime() {
		StartNewGame();
		BTGameController gc = BTGameController.Instance;
		// Clearing the deck before StartFloor keeps deck minions out of this floor, leaving only
		// the hero and the effects near the enemy.
		foreach (BTItem minion in gc.m_myDeckC.GetAllItemList()) {
			minion._isOnDeck = false;
		}
		gc.StartFloor();
		// If no enemy appears within the limit, the [0] below throws.
		FramesUntil(() => OnField(Defs.BTALLY_TYPE.ENEMY).Count > 0, 10);
		BTMinion enemy = OnField(Defs.BTALLY_TYPE.ENEMY)[0];
		double hp = enemy.GetHP();
		// Half the enemy's HP, truncated to an integer. For example, 45 HP gives 22, so the poison
		// alone cannot kill.
		int poison = (int)(hp / 2);
		Vector2 pos = enemy.GetPos();

		// Just come, out of the hero's reach: only the effects act on it.
		foreach (Defs.TYPE_EFFECT type in new[] { Defs.TYPE_EFFECT.POISON, Defs.TYPE_EFFECT.STUN }) {
			// Each effect gets its own reused ability, bound to the hero with the same value and
			// trailing arguments. Only the effect type differs.
			BTAbility ability = gc.ReuseAbility();
			ability.Reset_Ability(gc, gc.GetHero(), gc.GetAbilityId(), new BTEffectData(type, poison, 0, 1f));
			ability.RunAbility_Direct(enemy);
		}
		// Partway through, 30% to 60% of the poison value must be gone; with poison 22 that is 6.6
		// to 13.2 HP lost. The stun must still hold the enemy where it stood.
		FramesUntil(() => false, 0.5f);
		Assert.InRange(enemy.GetHP(), hp - poison * 0.6, hp - poison * 0.3);
		Assert.Equal(pos, enemy.GetPos());

		// Once both effects are over, exactly the poison value is gone (to three decimals), and
		// the freed enemy has moved.
		FramesUntil(() => false, 0.7f);
		Assert.Equal(hp - poison, enemy.GetHP(), 3);
		Assert.NotEqual(pos, enemy.GetPos());
	}

	[Fact]
	public void AFullStageSkipShowsItsPanelBehindTheCurtainAndTheBattleGoesOnTwoFloorsHigher() {
		StartNewGame();
		// Records bought stage-skip items so that winning a floor triggers the skip panel instead
		// of a plain next floor.
		BTLocalUser.Instance.SetNumBuyShopItem((int)SHOP_ITEM._4_STAGESKIP, 50);

		FramesUntil(() => Program.Find("Game/Canvas/Skip") != null, 120);
		Assert.Equal(3, BTLocalUser.Instance.GetCurrentFloor());
		Assert.Equal("STAGE 3", TextAt(STAGE));
		Assert.Equal("Stage Skip(<color=#851111FF>100%</color>)", TextAt("Game/Canvas/Skip/Title"));
		Assert.Equal("Skipped ahead to stage 3!", TextAt("Game/Canvas/Skip/Desc"));
		// While the panel shows, the curtain is fully opaque (alpha 1 to two decimals) and the
		// battle is paused.
		Assert.Equal(1f, Program.Find("Game/Canvas/Curtain").GetComponent<Image>().color.a, 2);
		Assert.False(BTGameController.Instance.IsFighting());

		// Fighting must resume within 5, and the curtain must be destroyed within 3 more. The
		// floor is still 3 afterwards.
		FramesUntil(() => BTGameController.Instance.IsFighting(), 5);
		FramesUntil(() => Program.Find("Game/Canvas/Curtain") == null, 3);
		Assert.Null(Program.Find("Game/Canvas/Curtain"));
		Assert.Null(Program.Find("Game/Canvas/Skip"));
		Assert.Equal(3, BTLocalUser.Instance.GetCurrentFloor());
	}

	[Fact]
	public void TheDecksSpeedBuffGivesFiveTimesSpeedUntilItsEndTimeAlsoAfterARestart() {
		string data = StartNewGame();
		BTGameController gc = BTGameController.Instance;
		// The first minion in the balance data whose BuffSpeed5 is at least 5. First throws if
		// there is none.
		int speedMinion = Enumerable.Range(0, BTDataManager.Instance.GetTotalMinionCount()).First(i => BTDataManager.Instance.GetMinionInfo(i).BuffSpeed5 >= 5);
		foreach (BTItem minion in gc.m_myDeckC.GetAllItemList()) {
			minion._index = speedMinion;
		}
		Assert.Equal(20, gc.m_myDeckC.GetBuffMinion()._buffSpeed5);

		// Advances floors directly until the shop reports the 5x state. The bound of 200 keeps the
		// loop finite if the buff never fires.
		for (int i = 0; i < 200 && !gc.m_shopC.IsSpeed5State(); i++) {
			gc.m_floorC.GoNextFloor();
		}
		Assert.True(gc.m_shopC.IsSpeed5State());
		double end = gc.m_shopC.GetUpgradeEndTime(124);
		// The end time is a Unix timestamp that must lie 598 to 600 seconds ahead, about ten
		// minutes after activation.
		Assert.InRange(end - Formula.GetUnixTimeStampUTC(), 598, 600);
		// One frame at 30 fps lets the game apply the state to Unity's timeScale.
		EngineHost.Tick(1f / 30f);
		Assert.Equal(5f, Time.timeScale);

		// A restart on the same data must restore the state with its end time within a second, not
		// start a fresh ten minutes.
		Program.Start(data);
		Assert.True(BTGameController.Instance.m_shopC.IsSpeed5State());
		Assert.InRange(BTGameController.Instance.m_shopC.GetUpgradeEndTime(124), end - 1, end + 1);
	}

	[Fact]
	public void APlayerPastStage50RebirthsToFloorOneWithTheMedalsTheCountAndTheBuffKeptBySave() {
		string data = StartNewGame();
		BTLocalUser user = BTLocalUser.Instance;
		// The stage 50 tutorial flag is required for rebirth (see the next test). Floor 60 is past
		// 50, so this rebirth also raises the stage-50 rebirth level.
		user.SetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50, true);
		user.SetCurrentFloor(60);
		// Opening quest 0 gives the rebirth something to reset; its _isOpened is asserted false
		// afterwards.
		Program.Tap("Game/Canvas/Quest/Table/QuestElement(Clone)/Open");

		Program.Tap("Game/Canvas/HUD/Head/Rebirth");
		Assert.Equal("STAGE 60", TextAt(POPUP + "/Rebirth(Clone)/Stage"));
		// The HUD's 345 after the rebirth is these 295 plus 50 medals the player already had.
		Assert.Equal("Medal +295", TextAt(POPUP + "/Rebirth(Clone)/Medal"));
		Program.Tap(POPUP + "/Rebirth(Clone)/Confirm");

		Assert.Null(Program.Find(POPUP + "/Rebirth(Clone)"));
		// The popup shows buff level 1 with +50% quest gold, which the relic controller reports as
		// effect value 50.
		Assert.Equal("Rebirth Buff Lv.1", TextAt(POPUP + "/FxRebirthBuff(Clone)/Level"));
		Assert.Equal("+ 50%", TextAt(POPUP + "/FxRebirthBuff(Clone)/QuestGold"));
		Assert.Equal("STAGE 1", TextAt(STAGE));
		Assert.Equal("345", TextAt("Game/Canvas/HUD/Medal"));
		// The new floor 1 starts paused and must be fighting again within 5.
		Assert.False(BTGameController.Instance.IsFighting());
		Assert.False(BTGameController.Instance.m_questC.GetQuestData(0)._isOpened);
		Assert.Equal(50, BTGameController.Instance.m_relicC.GetEffectValue(Defs.RELIC_EFFECT.QUEST_GOLD_INCREASE));
		FramesUntil(() => BTGameController.Instance.IsFighting(), 5);
		Assert.Equal(1, user.GetCurrentFloor());

		Program.Start(data);
		user = BTLocalUser.Instance;
		// After the restart the save must bring back floor 1, one rebirth, stage-50 rebirth level
		// 1 and 345 medals. The lifetime medal total counts only the rebirth's 295.
		Assert.Equal((1, 1, 1, "345"), (user.GetCurrentFloor(), user.GetArchievement_totalRebirth(), user.GetLevel_RebirthStage50(), user.GetToken(TOKEN.MEDAL).GetStringNum()));
		Assert.Equal(295, user.GetArchievement_totalMedal());
		Program.Tap("Game/Canvas/HUD/Head/RebirthLevel");
		Assert.Equal("Lv.1", TextAt(POPUP + "/RebirthLevel Detail(Clone)/Level"));
	}

	[Fact]
	public void RebirthNeedsStage30AndTheStage50TutorialAndBelowStage50GivesNoBuffLevel() {
		StartNewGame();
		FramesUntil(() => Program.Find(POPUP) == null, 5);	// the day's attendance reward closes itself
		BTLocalUser user = BTLocalUser.Instance;
		// Below 30, the button shows the common notice instead of the rebirth popup, and escape
		// closes it.
		user.SetCurrentFloor(29);
		Program.Tap("Game/Canvas/HUD/Head/Rebirth");
		Assert.Equal("Reach stage 30 to rebirth.", TextAt(POPUP + "/Common(Clone)/Desc"));
		Program.Key("escape");

		// At 35 without the stage 50 tutorial, the tap opens no popup at all.
		user.SetCurrentFloor(35);
		Program.Tap("Game/Canvas/HUD/Head/Rebirth");
		Assert.Null(Program.Find(POPUP));

		user.SetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50, true);
		Program.Tap("Game/Canvas/HUD/Head/Rebirth");
		Program.Tap(POPUP + "/Rebirth(Clone)/Confirm");
		// At stage 35 the rebirth adds 100 to the 50 medals, giving 150. The stage-50 rebirth
		// level stays 0.
		Assert.Equal((1, 1, 0, "150"), (user.GetCurrentFloor(), user.GetArchievement_totalRebirth(), user.GetLevel_RebirthStage50(), user.GetToken(TOKEN.MEDAL).GetStringNum()));
		Assert.Null(Program.Find(POPUP));
	}
}
