/*
 * Exercises the spell feature end to end, both by tapping UI objects found by hierarchy path and
 * by calling the game controller's magic component directly, then checking diamonds, honor, popups
 * and minion effects. Every test begins with this class's StartNewGame, so amounts such as "100 to
 * open, 0 left" can be traced exactly. Game time moves only through EngineHost.Tick, Program.Run,
 * Frames and FramesUntil, so cooldowns and effect lengths are checked by stepping frames. Tests
 * that need targets on the field first call UntilEnemiesCome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

// Spells: the spell list (open, level up), the deck slots and their popups, casting from the HUD,
// each spell's work on the field, and the enemy's spells with silence.
public class MagicTests {
	const string HUD = "Game/Canvas/HUD";
	/// <summary>
	/// The "#" suffix takes a clone index, so CELL + "1/Open" addresses the second spell cell's
	/// Open button.
	/// </summary>
	const string CELL = "Game/Canvas/Magic/Table/CellMagic(Clone)#";
	const string SLOT = "Game/Canvas/Magic/TopMenu/Slot";
	const string POPUP = "Game/Canvas/Popup/";

	/// <summary>
	/// Reads the singleton on every access instead of caching it, so each test sees the controller
	/// of its own new game.
	/// </summary>
	static BTGameController GC { get { return BTGameController.Instance; } }

	/// <summary>
	/// Hides the statically imported TestGame.StartNewGame inside this class, and drops its return
	/// value.
	/// </summary>
	static void StartNewGame() {
		TestGame.StartNewGame();
		// A new player's diamonds, without the day's attendance reward.
		User.AssignToken(TOKEN.DIAMOND, new BTDouble(100), true);
	}

	static bool IsTappable(string path) {
		// A missing object counts as not tappable, so the helper also answers for popups that
		// never opened; an object that is present must carry a Button.
		GameObject go = Program.Find(path);
		return go != null && go.GetComponent<Button>().interactable;
	}

	static List<BTMinion> Enemies() {
		// Returns a fresh list, so a list taken before a spell does not change as enemies die or
		// move.
		return GC.GetMinions(Defs.BTALLY_TYPE.ENEMY).ToList();
	}

	// Floor 30's enemies, which outlast the new player's minions, are on the field.
	static void UntilEnemiesCome() {
		User.SetCurrentFloor(30);
		GC.StartFloor();
		// At most 600 ticks of 1/30 s, i.e. 20 s of game time, and it stops as soon as two enemies
		// are present.
		for (int i = 0; i < 600 && Enemies().Count < 2; i++) {
			EngineHost.Tick(1f / 30f);
		}
		// Fails here rather than letting the spell tests run against an empty field.
		Assert.True(Enemies().Count >= 2);
	}

	[Fact]
	public void ASpellOpensForItsDiamondsAndLevelsUpForHonor() {
		StartNewGame();
		Assert.Equal(100, Dia());

		Program.Tap(CELL + "1/Open");
		Assert.Equal("Unlock this magic?", TextAt(POPUP + "CommonDia(Clone)/Desc"));
		Assert.Equal("100", TextAt(POPUP + "CommonDia(Clone)/Cost"));
		Program.Tap(POPUP + "CommonDia(Clone)/Confirm");
		// Spell 1 costs exactly the 100 the new player holds, which leaves 0.
		Assert.Equal(0, Dia());
		Assert.True(GC.m_magicC.IsOpened(1));
		Assert.Null(Program.Find(POPUP + "CommonDia(Clone)"));
		Assert.NotNull(Program.Find(CELL + "1/Upgrade"));

		// Too few diamonds: the confirm can't be pressed.
		Program.Tap(CELL + "1/Open");
		// With 0 diamonds the popup still opens, but its Confirm is disabled.
		Assert.False(IsTappable(POPUP + "CommonDia(Clone)/Confirm"));
		Assert.False(GC.m_magicC.IsOpened(2));

		User.AddToken(TOKEN.HONOR, new BTDouble(25));
		Program.Tap(CELL + "0/Upgrade");
		// GetMagicLevel counts from 0 while the cell label counts from 1, so level 1 reads "Lv.2".
		Assert.Equal(1, GC.m_magicC.GetMagicLevel(0));
		// 25 honor minus the first level-up's 10 leaves 15; the next level-up is priced at 20.
		Assert.Equal(15, User.GetToken(TOKEN.HONOR).GetInt1000ForSecure());
		Assert.Equal("Lv.2", TextAt(CELL + "0/Level"));
		Assert.Equal("20", TextAt(CELL + "0/Upgrade/Cost"));
	}

	[Fact]
	public void DiamondsSpentBetweenTheOpenAndItsConfirmShowNoMoney() {
		StartNewGame();

		Program.Tap(CELL + "1/Open");
		User.SpendToken(TOKEN.DIAMOND, new BTDouble(1));
		// The popup was priced while 100 were held, but Confirm checks the balance again at the
		// moment of the tap, now 99.
		Program.Tap(POPUP + "CommonDia(Clone)/Confirm");

		Assert.Equal("Not enough diamonds.", TextAt(POPUP + "Common(Clone)/Desc"));
		Assert.False(GC.m_magicC.IsOpened(1));
		// The refusal spends nothing, so the 99 left after the direct spend remain.
		Assert.Equal(99, Dia());
	}

	[Fact]
	public void AfterStage50TheServerKeepsTheDiamondsOfOpenUnlockAndRelease() {
		StartNewGame();
		// Marking the stage 50 tutorial as done switches these purchases to the server path;
		// Program.Run(0.1f) gives each reply time to arrive.
		User.SetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50, true);
		User.AddToken(TOKEN.DIAMOND, new BTDouble(1000));

		Program.Tap(CELL + "2/Open");
		Program.Tap(POPUP + "CommonDia(Clone)/Confirm");
		Program.Run(0.1f);
		Assert.True(GC.m_magicC.IsOpened(2));
		// 1100 minus spell 2's 150 leaves 950.
		Assert.Equal(950, Dia());

		Program.Tap(SLOT + "1");
		Program.Tap(POPUP + "Magic Unlock(Clone)/Unlock");
		Program.Tap(SLOT + "0");
		Program.Tap(POPUP + "Magic Clear(Clone)/Release");
		Program.Run(0.1f);
		Assert.Equal(1, GC.m_magicC.GetUnlocakMagicIndex());
		Assert.False(GC.m_magicC.IsOnDeck(0));
		// 950 minus the slot unlock's 500 and the release's 10 leaves 440; the release also
		// removes spell 0's HUD button.
		Assert.Equal(440, Dia());
		Assert.Null(Program.Find(HUD + "/Magic0"));

		// The server's balance, not the local count, pays: it refuses 450 of its 440.
		User.AssignToken(TOKEN.DIAMOND, new BTDouble(5000), true);
		Program.Tap(CELL + "8/Open");
		Program.Tap(POPUP + "CommonDia(Clone)/Confirm");
		Program.Run(0.1f);
		Assert.False(GC.m_magicC.IsOpened(8));
		// The refused reply also resets the local count from 5000 back to the server's 440.
		Assert.Equal(440, Dia());
		Assert.Equal("Not enough diamonds.", TextAt(POPUP + "Common(Clone)/Desc"));
	}

	[Fact]
	public void SlotsTakeASpellUnlockForDiamondsAndReleaseIt() {
		StartNewGame();
		User.AddToken(TOKEN.DIAMOND, new BTDouble(1000));
		Program.Tap(CELL + "3/Open");
		Program.Tap(POPUP + "CommonDia(Clone)/Confirm");

		// Slot 1 is locked: the unlock costs 500.
		Assert.NotNull(Program.Find(SLOT + "1/Lock"));
		Program.Tap(SLOT + "1");
		Assert.Equal("500", TextAt(POPUP + "Magic Unlock(Clone)/Price/Num"));
		Program.Tap(POPUP + "Magic Unlock(Clone)/Unlock");
		// 1100 minus 200 to open spell 3 and 500 for the slot leaves 400.
		Assert.Equal(1100 - 200 - 500, Dia());
		Assert.Null(Program.Find(SLOT + "1/Lock"));

		// The open empty slot offers the spells that are open and on no slot.
		Program.Tap(SLOT + "1");
		string select = POPUP + "Magic Select(Clone)/";
		// Spell 0 already sits on slot 0 and spell 1 is not open yet, so only spell 3 can be
		// picked.
		Assert.False(IsTappable(select + "Magic0"));
		Assert.False(IsTappable(select + "Magic1"));
		Assert.True(IsTappable(select + "Magic3"));
		Program.Tap(select + "Select");
		Assert.Equal("Select a magic first.", TextAt(POPUP + "Common(Clone)/Desc"));
		Program.Tap(POPUP + "Common(Clone)/Confirm");
		Program.Tap(select + "Magic3");
		Assert.Equal("Freeze", TextAt(select + "Name"));
		Program.Tap(select + "Select");
		Assert.Null(Program.Find(POPUP + "Magic Select(Clone)"));
		Assert.True(GC.m_magicC.IsOnDeck(3));
		Assert.NotNull(Program.Find(HUD + "/Magic1"));
		Assert.NotNull(Program.Find(SLOT + "1/Icon"));

		// The level list shows the ten levels, the current one marked.
		Program.Tap(CELL + "3/Icon");
		string list = POPUP + "Magic Level List(Clone)/";
		Assert.Equal("Freezes all enemies for 2 s.", TextAt(list + "Desc"));
		// One row per level; row #0 is marked because the spell is still at level 0.
		Assert.Equal(10, Program.Find(list + "Table").transform.childCount);
		Assert.NotNull(Program.Find(list + "Table/CellMagicLevel(Clone)#0/Current"));
		Assert.Equal("Freezes all enemies for 6.5 s.", TextAt(list + "Table/CellMagicLevel(Clone)#9/Desc"));
		Program.Key("escape");

		// Released for 10; the select popup offers it again.
		Program.Tap(SLOT + "1");
		// The name is followed by two spaces and a colored level tag, and the Clear popup shows
		// the same "Lv.1" label as the cell.
		Assert.Equal("Freeze  <color=#FF8E16FF>Lv.1</color>", TextAt(POPUP + "Magic Clear(Clone)/Name"));
		Program.Tap(POPUP + "Magic Clear(Clone)/Release");
		// 400 minus the release's 10 leaves 390.
		Assert.Equal(390, Dia());
		Assert.False(GC.m_magicC.IsOnDeck(3));
		Assert.Null(Program.Find(HUD + "/Magic1"));
		Program.Tap(SLOT + "1");
		Assert.True(IsTappable(select + "Magic3"));
		Assert.False(IsTappable(select + "Magic1"));
		// Spell 1, once open, can be picked in the same popup.
		Program.Key("escape");
		// Gives the escape time to close the popup before the cell underneath is tapped.
		Frames(10);
		Program.Tap(CELL + "1/Open");
		Program.Tap(POPUP + "CommonDia(Clone)/Confirm");
		Program.Tap(SLOT + "1");
		Assert.True(IsTappable(select + "Magic1"));
	}

	[Fact]
	public void ACastFromTheHudWorksOnTheFieldAndCoolsTheButtonDown() {
		StartNewGame();
		// Counted before the cast, so the check below measures only what Summon adds.
		int allies = GC.GetMinions(Defs.BTALLY_TYPE.ALLIANCE).Count;

		Program.Tap(HUD + "/Magic0");
		Assert.Equal(allies + 3, GC.GetMinions(Defs.BTALLY_TYPE.ALLIANCE).Count);
		Assert.Equal("Summon", TextAt(POPUP + "FxMagic(Clone)/Name"));
		Assert.False(IsTappable(HUD + "/Magic0"));
		// The predicate is always false, so FramesUntil simply runs the full 1.5 s.
		FramesUntil(() => false, 1.5f);
		Assert.Null(Program.Find(POPUP + "FxMagic(Clone)"));
		// About 1.5 s into the cooldown, the timer label reads 88.
		Assert.Equal("88", TextAt(HUD + "/Magic0/Timer"));

		// A tap on the cooling button does nothing.
		int fielded = GC.GetMinions(Defs.BTALLY_TYPE.ALLIANCE).Count;
		Program.Tap(HUD + "/Magic0");
		Assert.Equal(fielded, GC.GetMinions(Defs.BTALLY_TYPE.ALLIANCE).Count);

		// Another 89 s, about 90.5 s after the cast, is enough for the cooldown to end and its
		// timer object to go away.
		FramesUntil(() => false, 89f, 0.5f);
		Assert.True(IsTappable(HUD + "/Magic0"));
		Assert.Null(Program.Find(HUD + "/Magic0/Timer"));
	}

	[Fact]
	public void SpellsOnTheCastersSide() {
		StartNewGame();
		BTBaseActor hero = GC.GetHero();
		double full = hero.GetHP();

		// The hero is damaged first so that Heal has room to work: 5000 damage and a 3000 heal
		// leave full - 2000.
		hero.Damage(5000);
		GC.m_magicC.ClickMagicButton((int)Defs.MAGIC_INDEX.HEAL);
		Assert.Equal(full - 5000 + 3000, hero.GetHP());
		GC.m_magicC.ClickMagicButton((int)Defs.MAGIC_INDEX.HEAL);
		// The second heal would give 3000 but stops at full HP.
		Assert.Equal(full, hero.GetHP());

		// Each shield blocks the hits of its kind for its time.
		GC.m_magicC.ClickMagicButton((int)Defs.MAGIC_INDEX.SHIELD_PHYSIC);
		// The hero attacks itself, so no enemy is needed: the hit with false is absorbed by the
		// physical shield, and the one with true gets through.
		GC.Attack_Direct(hero, hero, 1000, 0, false);
		Assert.Equal(full, hero.GetHP());
		GC.Attack_Direct(hero, hero, 1000, 0, true);
		Assert.True(hero.GetHP() < full);
		// The shield is put on every ally, not only on the hero.
		Assert.True(GC.GetMinions(Defs.BTALLY_TYPE.ALLIANCE).All(m => m.HasEffect(Defs.TYPE_EFFECT.SHIELD_PHYSIC)));
		FramesUntil(() => false, 5.1f);
		Assert.False(hero.HasEffect(Defs.TYPE_EFFECT.SHIELD_PHYSIC));

		GC.m_magicC.ClickMagicButton((int)Defs.MAGIC_INDEX.SHIELD_MAGIC);
		double hp = hero.GetHP();
		// HP is read again after the shield is cast because the earlier true hit lowered it.
		GC.Attack_Direct(hero, hero, 1000, 0, true);
		Assert.Equal(hp, hero.GetHP());
	}

	[Fact]
	public void SpellsOnTheOpponents() {
		StartNewGame();
		UntilEnemiesCome();

		// Freeze: 2 s without a step.
		GC.m_magicC.ClickMagicButton((int)Defs.MAGIC_INDEX.FREEZE);
		BTMinion enemy = Enemies()[0];
		// The x position is taken after the cast; a frozen enemy must not move from it within 1.5
		// s.
		float x = enemy.GetPos().x;
		FramesUntil(() => false, 1.5f);
		Assert.True(enemy.HasEffect(Defs.TYPE_EFFECT.FREEZE));
		Assert.Equal(x, enemy.GetPos().x);
		// 1.5 s plus 1 s takes the check past Freeze's 2 s.
		FramesUntil(() => false, 1f);
		Assert.False(enemy.HasEffect(Defs.TYPE_EFFECT.FREEZE));

		// Teleport: the nearest one goes back to its side, stunned.
		List<BTMinion> enemies = Enemies().OrderBy(m => Vector2.Distance(m.GetPos(), GC.GetHero().GetPos())).ToList();
		GC.m_magicC.ClickMagicButton((int)Defs.MAGIC_INDEX.TELEPORT);
		Assert.Equal(BTGameController.FIELD_LENGTH, enemies[0].GetPos().x);
		Assert.True(enemies[0].HasEffect(Defs.TYPE_EFFECT.STUN));
		// Only the nearest enemy moves; the second stays where it was.
		Assert.NotEqual(BTGameController.FIELD_LENGTH, enemies[1].GetPos().x);

		GC.m_magicC.ClickMagicButton((int)Defs.MAGIC_INDEX.MORPH);
		// Morph takes exactly one enemy.
		Assert.Equal(1, Enemies().Count(m => m.HasEffect(Defs.TYPE_EFFECT.MORPH)));

		// Meteor: a magic hit on every enemy, and slowed.
		Dictionary<BTMinion, double> hps = Enemies().ToDictionary(m => m, m => m.GetHP());
		GC.m_magicC.ClickMagicButton((int)Defs.MAGIC_INDEX.METEO);
		Assert.All(hps, p => Assert.True(!p.Key.IsAlive() || p.Key.GetHP() < p.Value));
		Assert.All(Enemies(), m => Assert.True(m.HasEffect(Defs.TYPE_EFFECT.SPEED_DOWN)));

		// Arrow rain: five arrows on the enemies.
		double total = Enemies().Sum(m => m.GetHP());
		GC.m_magicC.ClickMagicButton((int)Defs.MAGIC_INDEX.RAIN_ARROW);
		// Enemies killed by the arrows drop out of Enemies(), which also lowers the sum.
		Assert.True(Enemies().Sum(m => m.GetHP()) < total);
	}

	[Fact]
	public void EnemySpellsWorkOnThePlayersSideAndSilenceItsButtons() {
		StartNewGame();
		BTBaseActor enemyHero = GC.GetEnemyHero();
		enemyHero.gameObject.SetActive(true);
		// The enemy hero is switched on and reset at the far end of the field with tower info 0,
		// so the enemy spells have a caster.
		enemyHero.ResetHero(GC, Defs.BTALLY_TYPE.ENEMY, BTDataManager.Instance.Get_Tower_Info(0), new Vector2(BTGameController.FIELD_LENGTH, 100));

		GC.m_magicC.RunEnemyMagic((int)Defs.MAGIC_INDEX.FREEZE, 0);
		// Cast from the enemy side, Freeze takes every ally and no enemy.
		Assert.All(GC.GetMinions(Defs.BTALLY_TYPE.ALLIANCE), m => Assert.True(m.HasEffect(Defs.TYPE_EFFECT.FREEZE)));
		Assert.DoesNotContain(Enemies(), m => m.HasEffect(Defs.TYPE_EFFECT.FREEZE));

		GC.m_magicC.RunEnemyMagic((int)Defs.MAGIC_INDEX.SILENCE, 0);
		Assert.True(GC.m_magicC.IsSilentMe());
		// Silence puts a Silent overlay on the player's spell buttons and disables them.
		Assert.NotNull(Program.Find(HUD + "/Magic0/Silent"));
		Assert.False(IsTappable(HUD + "/Magic0"));
		// Silence has ended by 5.1 s, and the button can be tapped again.
		FramesUntil(() => false, 5.1f);
		Assert.False(GC.m_magicC.IsSilentMe());
		Assert.True(IsTappable(HUD + "/Magic0"));

		// The player's silence holds the enemy's spells.
		GC.m_magicC.ClickMagicButton((int)Defs.MAGIC_INDEX.SILENCE);
		Assert.True(GC.m_magicC.IsSilentEnemy());
		// The player's Silence targets only the enemy side.
		Assert.False(GC.m_magicC.IsSilentMe());
	}
}
