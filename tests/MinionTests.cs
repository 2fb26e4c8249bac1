/*
 * Tests the minion panel and the shop by tapping through the running game scene, then compares
 * what the UI shows with the deck data, token balances and popup texts. Expected values are read
 * from the game's own tables and formulas (shop costs, level-up and reinforce costs, minion
 * specs), so the tests follow those tables instead of fixing numbers. Names turns a list's rows
 * into display-order text, so moves and sorts can be checked as ordered lists. Tests that go past
 * the stage 50 gate let a few frames run, so server replies can update the local state before the
 * checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

// Minions and the shop, through the game scene as play starts it: the deck and inventory lists,
// level-ups, the shop and its refresh, the random box, slots, the detail, specs and books, sale and
// withdrawal.
public class MinionTests {
	const string DECK = "Game/Canvas/Minion/Deck";
	const string INVEN = "Game/Canvas/Minion/Inven";
	/// <summary>
	/// Without a "#" index the path matches the first row, so repeated taps on DECK + ROW act on
	/// whichever minion is currently on top.
	/// </summary>
	const string ROW = "/Table/CellMinion(Clone)";
	const string SHOP = "Game/Canvas/Shop/Minion";
	const string POPUPS = "Game/Canvas/Popup/";

	/// <summary>
	/// GetComponentsInChildren returns rows in hierarchy order and skips inactive ones, so the
	/// result matches what the list shows from top to bottom.
	/// </summary>
	static List<string> Names(string list) {
		return Program.Find(list + "/Table").GetComponentsInChildren<CellMinion>().Select(c => c._tName.text).ToList();
	}

	[Fact]
	public void TheMinionPanelListsTheDeckAndMovesMinionsToTheInventoryAndBack() {
		StartNewGame();
		Program.Tap("Game/Canvas/Menu/Minion");

		// The expected deck list is built from the data, sorted by rank with the highest first,
		// and turned into localized names.
		List<string> deck = Deck.GetAllItemList().OrderByDescending(m => m._rank).Select(m => Text("m" + m._index)).ToList();
		Assert.Equal(4, deck.Count);
		Assert.Equal(deck, Names(DECK));
		Assert.Equal("4/5", TextAt(DECK + "/Count"));
		Assert.Equal("Lv.1", TextAt(DECK + ROW + "/Level"));

		// Each tap moves the current top row, so two taps move deck[0] and then deck[1].
		Program.Tap(DECK + ROW + "/Move");
		Program.Tap(DECK + ROW + "/Move");
		Assert.Equal(deck.Skip(2), Names(DECK));
		Assert.Equal(deck.Take(2), Names(INVEN));
		Assert.Equal("2/5", TextAt(DECK + "/Count"));

		// The inventory follows the sort button (rank, then reinforce), down and up again.
		Deck.GetAllItemList().Single(m => !m._isOnDeck && Text("m" + m._index) == deck[1])._reinforce.Assign(5);
		Program.Tap("Game/Canvas/Minion/Sort");
		Assert.Equal(deck.Take(2), Names(INVEN));
		Assert.NotNull(Program.Find("Game/Canvas/Minion/TopMenu/SortDown"));
		Program.Tap("Game/Canvas/Minion/Sort");
		// The second tap flips the direction, which reverses the two rows and hides the SortDown
		// marker.
		Assert.Equal(deck.Take(2).Reverse(), Names(INVEN));
		Assert.Null(Program.Find("Game/Canvas/Minion/TopMenu/SortDown"));

		Program.Tap(INVEN + ROW + "/Move");
		Assert.Equal("3/5", TextAt(DECK + "/Count"));
		// The whole sequence must not log any engine error.
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void AFullDeckOrInventoryTakesNoMoreMinions() {
		StartNewGame();
		Program.Tap("Game/Canvas/Menu/Minion");
		// One minion moves out first, leaving 3 in the deck and 1 in the inventory.
		Program.Tap(DECK + ROW + "/Move");

		// Shrinking the deck's size makes the 3 minions a full deck, so moving one back is refused
		// with uiPopup7.
		User.AssignSubToken(SUB_TOKEN.DECK_MINION, -2);
		Program.Tap(INVEN + ROW + "/Move");
		Assert.Equal(Text("uiPopup7"), TextAt(POPUPS + "Common(Clone)/Desc"));

		User.AssignSubToken(SUB_TOKEN.INVEN_MINION, -2);
		Program.Tap(DECK + ROW + "/Move");
		Assert.Equal(Text("uiPopup9"), TextAt(POPUPS + "Common(Clone)/Desc"));
		// Both refusals leave the counts where they were: 3 in the deck and 1 in the inventory.
		Assert.Equal(3, Deck.GetCountOnDeck());
		Assert.Equal(1, Deck.GetCountOnInven());
	}

	[Fact]
	public void LevelUpOnceAndByALongPressSpendTheShownCosts() {
		StartNewGame();
		Program.Tap("Game/Canvas/Menu/Minion");
		// The top row shows the highest-rank minion, which is the one the Upgrade taps act on.
		BTMinionData minion = (BTMinionData)Deck.GetAllItemList().OrderByDescending(m => m._rank).First();
		BTDouble gold = new BTDouble(User.GetToken(TOKEN.GOLD));

		Assert.Equal("10", TextAt(DECK + ROW + "/Upgrade/Cost"));
		Program.Tap(DECK + ROW + "/Upgrade");
		// BTDouble arithmetic is used so the expected value matches the stored representation.
		gold.Sub(10);
		Assert.Equal(gold.GetData(), Token(TOKEN.GOLD));
		Assert.Equal("Lv.2", TextAt(DECK + ROW + "/Level"));

		User.AssignToken(TOKEN.GOLD, new BTDouble(100000), true);
		gold = new BTDouble(User.GetToken(TOKEN.GOLD));
		Program.Hold(DECK + ROW + "/Upgrade", 1f);

		// Repeats from 0.5 s, one every 0.1 s, and the click of the release.
		int gained = minion._level - 1;
		Assert.InRange(gained, 5, 8);
		// The expected cost is the summed level-up cost from level 1 over the gained levels, for
		// this minion's rank.
		gold.Sub(Deck.GetCostLevupMinion((RANK)minion._rank, 1, gained));
		Assert.Equal(gold.GetData(), Token(TOKEN.GOLD));
		// The label shows _level + 1, the same offset seen after the single tap.
		Assert.Equal("Lv." + (minion._level + 1), TextAt(DECK + ROW + "/Level"));
	}

	[Fact]
	public void ABoughtMinionJoinsTheDeckAndTheBattle() {
		StartNewGame();
		User.AssignToken(TOKEN.GOLD, new BTDouble(100000), true);
		Program.Tap("Game/Canvas/Menu/Shop");
		BTShopItem item = Deck.GetShopList()[0];
		// A shop price depends only on the minion's rank, looked up in COST_MINION.
		BTDouble cost = new BTDouble(Defs.COST_MINION[BTDataManager.Instance.GetMinionInfo(item._index).Rank]);
		Assert.Equal(cost.GetStringNum(), TextAt(SHOP + "/Table/CellShopMinion(Clone)/Buy/Cost"));

		// Ids taken before the buy let the new minion be found as the one id not in this list.
		List<uint> owned = Deck.GetAllItemList().Select(m => m.GetId()).ToList();
		Program.Tap(SHOP + "/Table/CellShopMinion(Clone)/Buy");

		BTDouble gold = new BTDouble(100000);
		gold.Sub(cost);
		Assert.Equal(gold.GetData(), Token(TOKEN.GOLD));
		// The bought entry leaves the shop: 5 items become 4.
		Assert.Equal(4, Deck.GetShopList().Count);
		BTItem bought = Deck.GetAllItemList().Single(m => !owned.Contains(m.GetId()));
		Assert.Equal(item._index, bought._index);
		Assert.True(bought._isOnDeck);
		// The bought minion is spawned on the field at once, as a BTMinion holding the same data
		// object.
		Assert.Contains(Program.Find("Game/Field").GetComponentsInChildren<BTMinion>(), m => m.GetData() == bought);

		// A full deck and inventory leave it in the shop.
		User.AssignSubToken(SUB_TOKEN.INVEN_MINION, -2);
		Program.Tap(SHOP + "/Table/CellShopMinion(Clone)/Buy");
		Assert.Equal(Text("uiPopup9"), TextAt(POPUPS + "Common(Clone)/Desc"));
		Assert.Equal(4, Deck.GetShopList().Count);
	}

	[Fact]
	public void TheShopRefreshesForDiamondsOrATicketAndAfterTheGateThroughTheServer() {
		StartNewGame();
		Program.Tap("Game/Canvas/Menu/Shop");
		List<BTShopItem> shop = Deck.GetShopList().ToList();

		// No ticket: a full hour left on the refill costs 100 diamonds.
		User.AssignToken(TOKEN.DIAMOND, new BTDouble(100), true);
		Program.Tap(SHOP + "/Refresh");
		// The refresh costs exactly the 100 diamonds just set, so the expected balance is 0.
		Assert.Equal("100", TextAt(POPUPS + "CommonDia(Clone)/Cost"));
		Program.Tap(POPUPS + "CommonDia(Clone)/Confirm");
		Assert.Equal(new BTDouble(0).GetData(), Token(TOKEN.DIAMOND));
		Assert.Equal(5, Deck.GetShopList().Count);
		// Every new item differs from the old list; Contains uses the items' own equality.
		Assert.DoesNotContain(Deck.GetShopList(), shop.Contains);

		shop = Deck.GetShopList().ToList();
		// With a ticket on hand the refresh spends the ticket instead of diamonds.
		User.AssignToken(TOKEN.MINION_TICKET, new BTDouble(1), true);
		Program.Tap(SHOP + "/Refresh");
		Assert.Equal(new BTDouble(0).GetData(), Token(TOKEN.MINION_TICKET));
		Assert.DoesNotContain(Deck.GetShopList(), shop.Contains);

		// After the gate the server spends the ticket, and the reply refreshes the shop that asked.
		User.SetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50, true);
		User.SetIsSynchServer();
		shop = Deck.GetShopList().ToList();
		User.AssignToken(TOKEN.DIAMOND, new BTDouble(100), true);
		User.AssignToken(TOKEN.MINION_TICKET, new BTDouble(1), true);
		Program.Tap(SHOP + "/Refresh");
		// Two frames let the server's reply arrive before the checks.
		Frames(2);
		Assert.Equal(new BTDouble(0).GetData(), Token(TOKEN.MINION_TICKET));
		Assert.DoesNotContain(Deck.GetShopList(), shop.Contains);

		shop = Deck.GetShopList().ToList();
		List<BTShopItem> relicShop = BTGameController.Instance.m_relicC.GetShopList().ToList();
		// A relic shop refresh through the server; its reply must refresh only the relic shop, and
		// the minion shop stays the same as before.
		BTGameController.Instance.m_relicC.ClickRefreshToken();
		Program.Tap(POPUPS + "CommonDia(Clone)/Confirm");
		Frames(3);
		Assert.Equal(shop, Deck.GetShopList());
		Assert.DoesNotContain(BTGameController.Instance.m_relicC.GetShopList(), relicShop.Contains);
		// The relic refresh took the 100 diamonds set before the ticket refresh, which the ticket
		// refresh did not spend.
		Assert.Equal(new BTDouble(0).GetData(), Token(TOKEN.DIAMOND));
	}

	[Fact]
	public void ASlotOrTheRandomBoxCostsDiamondsAndWithoutThemSaysSo() {
		StartNewGame();
		Program.Tap("Game/Canvas/Menu/Minion");
		User.AssignToken(TOKEN.DIAMOND, new BTDouble(100), true);

		Program.Tap(DECK + "/Slot");
		// A deck of 5 grows to 6 for 100 diamonds, and the count becomes 4/6.
		Assert.Equal("5 → 6", TextAt(POPUPS + "Slot Purchase(Clone)/Size"));
		Assert.Equal("100", TextAt(POPUPS + "Slot Purchase(Clone)/Cost/Num"));
		Program.Tap(POPUPS + "Slot Purchase(Clone)/Buy");
		Assert.Equal("4/6", TextAt(DECK + "/Count"));
		Assert.Equal(new BTDouble(0).GetData(), Token(TOKEN.DIAMOND));

		Program.Tap(INVEN + "/Slot");
		Program.Tap(POPUPS + "Slot Purchase(Clone)/Buy");
		// With 0 diamonds the inventory slot is refused with uiPopup0, and the size stays 10.
		Assert.Equal(Text("uiPopup0"), TextAt(POPUPS + "Common(Clone)/Desc"));
		Assert.Equal("0/10", TextAt(INVEN + "/Count"));

		// The random box: a relic of a rolled rank for its diamonds.
		Program.Key("escape");
		Program.Key("escape");
		Program.Tap("Game/Canvas/Menu/Shop");
		Program.Tap("Game/Canvas/Shop/TabBox");
		Program.Tap("Game/Canvas/Shop/Box/RandomBox");
		// With 0 diamonds the gacha Confirm is disabled rather than refused after the tap.
		Assert.False(Program.Find(POPUPS + "Gacha Purchase(Clone)/Confirm").GetComponent<Button>().interactable);

		Program.Key("escape");
		// Exactly one box's price, so a single relic is bought and the balance ends at 0.
		User.AssignToken(TOKEN.DIAMOND, new BTDouble(Defs.COST_RELIC_DIA), true);
		Program.Tap("Game/Canvas/Shop/Box/RandomBox");
		Program.Tap(POPUPS + "Gacha Purchase(Clone)/Confirm");
		BTItem relic = BTGameController.Instance.m_relicC.GetAllItemList().Single();
		Assert.Equal(Text("r" + relic._index), TextAt(POPUPS + "FxGachaRelic(Clone)/Desc"));
		Assert.Equal(new BTDouble(0).GetData(), Token(TOKEN.DIAMOND));
	}

	[Fact]
	public void AfterTheGateASlotIsPaidThroughTheServer() {
		StartNewGame();
		Program.Tap("Game/Canvas/Menu/Minion");
		User.AssignToken(TOKEN.DIAMOND, new BTDouble(100), true);
		Frames(1);
		User.SetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50, true);

		Program.Tap(DECK + "/Slot");
		Program.Tap(POPUPS + "Slot Purchase(Clone)/Buy");
		Frames(2);
		// After two frames the server-paid slot has raised the deck size to 6.
		Assert.Equal(6, User.GetSize(SUB_TOKEN.DECK_MINION));

		// The server kept the spend: its next reply brings no diamonds back.
		BTLambdaAPI.Instance.CallAddDia(0);
		Frames(2);
		Assert.Equal(new BTDouble(0).GetData(), Token(TOKEN.DIAMOND));
	}

	[Fact]
	public void TheDetailSpecAndBooksShowTheMinionsAndRelics() {
		StartNewGame();
		Program.Tap("Game/Canvas/Menu/Minion");
		BTMinionData minion = (BTMinionData)Deck.GetAllItemList().OrderByDescending(m => m._rank).First();

		Program.Tap(DECK + ROW + "/Frame");
		string detail = POPUPS + "Minion Detail(Clone)";
		// The detail view's Atk and Hp are compared with the formula's spec for this minion's
		// index, called with 0 and 0.
		SpecMinion spec = Formula.GetSpec(minion._index, 0, 0);
		Assert.Equal(Text("m" + minion._index), TextAt(detail + "/Base/Name"));
		Assert.Equal(spec.atkNum.GetStringNum(), TextAt(detail + "/Detail/Atk"));
		Assert.Equal(spec.hpNum.GetStringNum(), TextAt(detail + "/Detail/Hp"));

		Program.Tap(detail + "/Base/Frame");
		Assert.EndsWith(Text("minion_desc" + minion._index), TextAt(POPUPS + "Minion Spec(Clone)/Desc"));

		Program.Tap("Game/Canvas/Menu/BookMinions");
		// The highest rank among non-monster minions; the book's first cell is expected to show a
		// minion of that rank.
		int first = Enumerable.Range(0, BTDataManager.Instance.GetTotalMinionCount()).Where(i => BTDataManager.Instance.GetMinionInfo(i).IsMonster == 0)
			.Max(i => BTDataManager.Instance.GetMinionInfo(i).Rank);
		Program.Tap(POPUPS + "Minion Book(Clone)/Table/CellBookMinion(Clone)/Part0");
		// The shown minion is found by matching its localized name over indexes 0 to 199.
		int shown = Enumerable.Range(0, 200).First(i => Text("m" + i) == TextAt(POPUPS + "Minion Spec(Clone)/Name"));
		Assert.Equal(first, BTDataManager.Instance.GetMinionInfo(shown).Rank);

		Program.Tap("Game/Canvas/Menu/BookRelics");
		// The relic book holds six relics per row, so the count rounds up: 13 relics give (13 + 5)
		// / 6 = 3 rows.
		Assert.Equal((BTDataManager.Instance.GetRelicNum() + 5) / 6, Program.Find(POPUPS + "Relic Book(Clone)/Table").GetComponentsInChildren<CellBookRelic>().Length);
		Program.Tap(POPUPS + "Relic Book(Clone)/Table/CellBookRelic(Clone)#1/Part0");
		Assert.False(string.IsNullOrEmpty(TextAt(POPUPS + "Relic Spec(Clone)/Name")));
		Assert.EndsWith("%", TextAt(POPUPS + "Relic Spec(Clone)/Desc"));
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void ASaleAndAWithdrawalPayBackTheMedalsOfTheReinforce() {
		StartNewGame();
		Program.Tap("Game/Canvas/Menu/Minion");
		BTMinionData minion = (BTMinionData)Deck.GetAllItemList().OrderByDescending(m => m._rank).First();
		string detail = POPUPS + "Minion Detail(Clone)";

		// Nothing to withdraw at reinforce 0.
		Program.Tap(DECK + ROW + "/Frame");
		Program.Tap(detail + "/Detail/Withdraw");
		// A minion without reinforce has nothing to withdraw, so uiPopup60 appears instead of the
		// withdraw popup.
		Assert.Equal(Text("uiPopup60"), TextAt(POPUPS + "Common(Clone)/Desc"));
		Program.Key("escape");

		minion._reinforce.Assign(3);
		// Exactly the withdraw price, which the popup shows as 100 and which leaves 0 diamonds.
		User.AssignToken(TOKEN.DIAMOND, new BTDouble(Defs.COST_WITHDRAW_MEDAL), true);
		BTDouble medal = new BTDouble(User.GetToken(TOKEN.MEDAL));
		Program.Tap(DECK + ROW + "/Frame");
		Program.Tap(detail + "/Detail/Withdraw");
		Assert.Equal("100", TextAt(POPUPS + "Minion Withdraw(Clone)/Cost"));
		Program.Tap(POPUPS + "Minion Withdraw(Clone)/Confirm");
		// The withdrawal pays back the medal cost of reinforcing from 0 to 3, and the minion stays
		// owned with reinforce 0.
		medal.Add(BTDataManager.Instance.GetCostReinforce_from_to(0, 3));
		Assert.Equal(medal.GetData(), Token(TOKEN.MEDAL));
		Assert.Equal(new BTDouble(0).GetData(), Token(TOKEN.DIAMOND));
		Assert.Equal(0, minion._reinforce.GetValue());
		Assert.True(Deck.GetData(minion.GetId()) == minion);

		minion._reinforce.Assign(2);
		Program.Tap(DECK + ROW + "/Frame");
		Program.Tap(detail + "/Detail/Sell");
		Assert.Equal(Text("uiPopup42"), TextAt(POPUPS + "Minion Sell(Clone)/Desc"));
		Program.Tap(POPUPS + "Minion Sell(Clone)/Confirm");
		// A sale pays back the reinforce medals too, here for 0 to 2, and removes the minion, so
		// the deck drops from 4/5 to 3/5.
		medal.Add(BTDataManager.Instance.GetCostReinforce_from_to(0, 2));
		Assert.Equal(medal.GetData(), Token(TOKEN.MEDAL));
		Assert.Null(Deck.GetData(minion.GetId()));
		Assert.Equal("3/5", TextAt(DECK + "/Count"));
		Assert.Null(Program.Find(detail));
	}

	[Fact]
	public void ASoldRelicLeavesItsGearSlot() {
		StartNewGame();
		BTRelicController relics = BTGameController.Instance.m_relicC;
		User.AssignToken(TOKEN.DIAMOND, new BTDouble(Defs.COST_RELIC_DIA), true);
		relics.ClickRandomBox();
		Program.Tap(POPUPS + "Gacha Purchase(Clone)/Confirm");
		BTItem relic = relics.GetAllItemList().Single();
		// The new relic is put into gear slot 0 so the sale can be seen clearing it.
		User.AssignGearRelic(0, STATUS_GEAR.EQUIP, relic.GetId());

		// The sell popup is shown directly with the sale as its confirm action, without going
		// through the relic panel.
		PopupManager.Instance.Show(POPUP.SELL_RELIC, (uint)PopupCommon.TYPE.YES_NO, (int)PopupCommon.DESC.REALLY_SELL_RELIC, () => relics.SellItem(relic.GetId()));
		Program.Tap(POPUPS + "Relic Sell(Clone)/Confirm");

		Assert.Empty(relics.GetAllItemList());
		// After the sale, slot 0 goes back to OPEN with relic id 0.
		Assert.Equal(STATUS_GEAR.OPEN, User._gearRelics[0]._statusGear);
		Assert.Equal(0u, User._gearRelics[0]._idRelic);
	}

	[Fact]
	public void AShopIconShowsWhileItsEffectRuns() {
		StartNewGame();
		Image speed5 = Program.Find("Game/Canvas/HUD/ShopIcons/Speed5").GetComponent<Image>();
		// An inactive shop icon is drawn clear rather than hidden.
		Assert.Equal(Color.clear, speed5.color);

		BTGameController.Instance.m_shopC.ProvideSpeed5(60);
		Assert.Equal(Color.white, speed5.color);
		// Only the icon of the granted effect lights up; Speed2 stays clear.
		Assert.Equal(Color.clear, Program.Find("Game/Canvas/HUD/ShopIcons/Speed2").GetComponent<Image>().color);
	}
}
