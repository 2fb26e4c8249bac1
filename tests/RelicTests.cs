/*
 * Drives relic, gear-slot and evolution play end to end through the test host. Each test starts a
 * new game with the relic shop page open, then taps scene paths, sets token balances and checks
 * shown texts and controller state. BuyRelic and BuyMinion put the wanted item into the first shop
 * row and set the balance to exactly its price, so a zero balance afterwards proves the price was
 * paid. Tests past the FIRST_STAGE50 gate run frames after each server-bound action so the replies
 * land before the checks.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

// Relics, gear slots and evolution as play reaches them: the relic shop and lists, a relic in its
// gear slot and the effect it brings, slot purchase and change, the relic detail, and minion and
// relic evolution on both sides of the FIRST_STAGE50 gate.
public class RelicTests {
	const string PANEL = "Game/Canvas/Relic";
	const string SHOP = "Game/Canvas/Shop/Relic";
	const string ROW = "/Table/CellRelic(Clone)";
	const string POPUPS = "Game/Canvas/Popup/";
	const string DETAIL = POPUPS + "Relic Detail(Clone)";
	const string MINION_DETAIL = POPUPS + "Minion Detail(Clone)";

	/// <summary>
	/// Read anew on each access rather than cached, so it never holds a controller from an earlier
	/// start.
	/// </summary>
	static BTRelicController Relics {
		get { return BTGameController.Instance.m_relicC; }
	}

	// A new player with the relic shop page open.
	static string StartNewGame() {
		// Qualified on purpose: an unqualified StartNewGame() inside this class resolves to this
		// method and would recurse.
		string data = TestGame.StartNewGame();
		Program.Tap("Game/Canvas/Menu/Shop");
		Program.Tap("Game/Canvas/Shop/TabRelic");
		return data;
	}

	static bool Interactable(string path) {
		return Program.Find(path).GetComponent<Button>().interactable;
	}

	// Buys relicIndex from the first row of the relic shop, with just its price of its token.
	static BTItem BuyRelic(int relicIndex) {
		BT_DB.RelicParam param = BTDataManager.Instance.GetRelicInfo(relicIndex);
		// The token is assigned, not added, so the balance equals the relic's CostF/CostJ price
		// and drops to zero after the buy.
		User.AssignToken((TOKEN)param.Token, new BTDouble(param.CostF, param.CostJ), true);
		// The first shop entry is swapped before ClickGotoSub, so the page shows this relic in the
		// row the tap hits.
		Relics.GetShopList()[0] = new BTShopItem(relicIndex, TYPE_SHOP_ITEM.NORMAL);
		Relics.ClickGotoSub();
		Program.Tap(SHOP + ROW + "/Button");
		// Last, because an earlier buy of the same index leaves an older copy in the list, as when
		// relic 2 is bought twice.
		return Relics.GetAllItemList().Last(r => r._index == relicIndex);
	}

	// Buys minionIndex from the first row of the minion shop for its gold.
	static void BuyMinion(int minionIndex) {
		// Gold is set to the COST_MINION price of the minion's rank, so nothing is left over after
		// the purchase.
		User.AssignToken(TOKEN.GOLD, new BTDouble(Defs.COST_MINION[BTDataManager.Instance.GetMinionInfo(minionIndex).Rank]), true);
		Deck.GetShopList()[0] = new BTShopItem(minionIndex, TYPE_SHOP_ITEM.NORMAL);
		Deck.ClickGotoSub();
		Program.Tap("Game/Canvas/Shop/Minion/Table/CellShopMinion(Clone)/Buy");
	}

	// The back key, past its 0.3 s debounce.
	static void Back() {
		// Ticking first also covers two Backs in a row, as when a message and then the minion
		// detail are closed.
		EngineHost.Tick(0.3f);
		Program.Key("escape");
	}

	static string QuestReward(int row) {
		return TextAt("Game/Canvas/Quest/Table/QuestElement(Clone)#" + row + "/Reward");
	}

	[Fact]
	public void ABoughtRelicOnTheDeckSitsInItsGearSlotAndRaisesTheQuestGold() {
		string data = StartNewGame();
		// A fresh shop holds one CellRelic for each of the MAX_NUM_RELIC_SHOP entries.
		Assert.Equal(Defs.MAX_NUM_RELIC_SHOP, Program.Find(SHOP + "/Table").GetComponentsInChildren<CellRelic>().Length);
		// Baseline before any relic: 200, which the +5 % quest-gold relic later raises to 210.
		Assert.Equal("200", QuestReward(2));

		// Relic 6: quest gold +5 %, gear slot 6 (open), for 5 of a dungeon material.
		BTItem relic = BuyRelic(6);
		Assert.Equal(new BTDouble(0).GetData(), Token((TOKEN)BTDataManager.Instance.GetRelicInfo(6).Token));
		// The bought entry leaves the shop and nothing takes its place.
		Assert.Equal(Defs.MAX_NUM_RELIC_SHOP - 1, Relics.GetShopList().Count);
		Assert.Equal("1/8", TextAt(PANEL + "/Inven/Count"));
		Assert.Equal(Text("r6"), TextAt(PANEL + "/Inven" + ROW + "/Name"));
		Assert.NotNull(Program.Find(PANEL + "/Gear6/Badge"));

		// Tapping the inventory row's button equips the relic: it moves to the deck list and its
		// id is recorded in gear slot 6.
		Program.Tap(PANEL + "/Inven" + ROW + "/Button");
		Assert.Equal(Text("r6"), TextAt(PANEL + "/Deck" + ROW + "/Name"));
		Assert.Equal("0/8", TextAt(PANEL + "/Inven/Count"));
		Assert.Equal(relic.GetId(), User._gearRelics[6]._idRelic);
		Assert.EndsWith("5%", TextAt(PANEL + "/Gear6/Desc"));
		Assert.NotNull(Program.Find(PANEL + "/Gear6/Img/Frame Relic(Clone)"));
		Assert.Equal("210", QuestReward(2));

		// Back to the inventory: the slot opens and the quest pays as before.
		Program.Tap(PANEL + "/Deck" + ROW + "/Button");
		// Unequipping returns the slot to OPEN and removes the frame, so the reward falls back to
		// 200.
		Assert.Equal(STATUS_GEAR.OPEN, User._gearRelics[6]._statusGear);
		Assert.Null(Program.Find(PANEL + "/Gear6/Img/Frame Relic(Clone)"));
		Assert.Equal("200", QuestReward(2));

		// The equipped relic stays in its slot over a save and load.
		Program.Tap(PANEL + "/Inven" + ROW + "/Button");
		// Saved before restarting from the start data, so the load sees the re-equipped relic.
		PlayerPrefs.Save();
		Program.Start(data);
		Assert.Equal("210", QuestReward(2));
		Assert.Equal(Text("r6"), TextAt(PANEL + "/Deck" + ROW + "/Name"));
		// No error may be logged over the whole flow, the reload included.
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void ALockedGearSlotIsBoughtAndAnOpenOneTakesARelicOfItsGear() {
		StartNewGame();
		// Exactly the price of one slot, so buying gear slot 2 leaves zero diamonds.
		User.AssignToken(TOKEN.DIAMOND, new BTDouble(Defs.DIA_ONE_RELIC_DECK), true);

		// Relic 2: defense +5 %, gear slot 2 (locked).
		BTItem relic = BuyRelic(2);
		// Equipping into a locked slot is refused with the uiPopup20 message, and the relic stays
		// off the deck.
		Program.Tap(PANEL + "/Inven" + ROW + "/Button");
		Assert.Equal(Text("uiPopup20"), TextAt(POPUPS + "Common(Clone)/Desc"));
		Assert.False(relic._isOnDeck);
		Back();

		Program.Tap(PANEL + "/Gear2");
		Assert.Equal("100", TextAt(POPUPS + "Relic Slot Purchase(Clone)/Cost/Num"));
		Program.Tap(POPUPS + "Relic Slot Purchase(Clone)/Buy");
		Assert.Equal(STATUS_GEAR.OPEN, User._gearRelics[2]._statusGear);
		Assert.Equal(new BTDouble(0).GetData(), Token(TOKEN.DIAMOND));
		Assert.Null(Program.Find(PANEL + "/Gear2/Lock"));
		Assert.NotNull(Program.Find(PANEL + "/Gear2/Badge"));

		Program.Tap(PANEL + "/Gear2");
		// F0 is the first relic offered for this gear; picking it fills slot 2.
		Program.Tap(POPUPS + "Relic Slot Change(Clone)/F0/Frame Relic(Clone)/Relic");
		Assert.Equal(relic.GetId(), User._gearRelics[2]._idRelic);
		// Only once the relic is in its slot does its 5 % reach GetEffectDef.
		Assert.Equal(5, Relics.GetEffectDef(Defs.SPECIES.HUMAN, false));

		// A second relic of that gear finds the slot taken; without diamonds a slot stays locked.
		BuyRelic(2);
		Program.Tap(PANEL + "/Inven" + ROW + "/Button");
		Assert.Equal(Text("uiPopup5"), TextAt(POPUPS + "Common(Clone)/Desc"));
		Back();
		// Gear 4 is locked and every diamond went to gear 2, so this purchase fails with uiPopup0.
		Program.Tap(PANEL + "/Gear4");
		Program.Tap(POPUPS + "Relic Slot Purchase(Clone)/Buy");
		Assert.Equal(Text("uiPopup0"), TextAt(POPUPS + "Common(Clone)/Desc"));
		Assert.Equal(STATUS_GEAR.LOCKED, User._gearRelics[4]._statusGear);
	}

	[Fact]
	public void TheRelicDetailShowsTheRelicAndItsRecipeAndSellsIt() {
		StartNewGame();
		BTItem relic = BuyRelic(0);

		Program.Tap(PANEL + "/Inven" + ROW + "/Frame/Relic");
		Assert.Equal(Text("r0"), TextAt(DETAIL + "/Base/Name"));
		Assert.EndsWith(": 5%", TextAt(DETAIL + "/Detail/Desc"));
		Program.Tap(DETAIL + "/TabRev");
		// The recipe needs one copy of a material that is not owned yet; 50 is the shown evolution
		// cost.
		Assert.Equal("0 / 1", TextAt(DETAIL + "/Rev/Material0/Num"));
		Assert.Equal("50", TextAt(DETAIL + "/Rev/Cost"));
		// Evolve stays disabled while a material is missing.
		Assert.False(Interactable(DETAIL + "/Rev/Evolve"));

		Program.Tap(DETAIL + "/Detail/Sell");
		Program.Tap(POPUPS + "Relic Sell(Clone)/Confirm");
		// After the sale the controller no longer knows the id, and the detail closes.
		Assert.Null(Relics.GetData(relic.GetId()));
		Assert.Null(Program.Find(DETAIL));

		// From the shop: the detail shows the recipe without the sale, and an evolved relic's recipe
		// button shows what it is made of.
		Relics.GetShopList()[0] = new BTShopItem(10, TYPE_SHOP_ITEM.NORMAL);
		Relics.ClickGotoSub();
		Program.Tap(SHOP + ROW + "/Frame/Relic");
		// Opened from the shop, the detail offers no Sell button.
		Assert.Null(Program.Find(DETAIL + "/Detail/Sell"));
		Program.Tap(SHOP + ROW + "/Recipe");
		Assert.NotNull(Program.Find(POPUPS + "Relic Rev Material(Clone)/From/Frame Relic(Clone)"));
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void ARelicEvolvesWithItsMaterialsForDiamondsAndTheEvolvedEffectShows() {
		StartNewGame();
		// Relic 0 (attack +5 %, gear 0) and its material, relic 1, make relic 10 (melee attack +15 %).
		BTItem relic = BuyRelic(0);
		BTItem material = BuyRelic(1);
		// The second inventory row holds relic 0, as the check below confirms.
		Program.Tap(PANEL + "/Inven" + ROW + "#1/Button");
		Assert.True(relic._isOnDeck);
		User.AssignToken(TOKEN.DIAMOND, new BTDouble(Defs.COST_REVOLUTION_RELIC[0]), true);

		Program.Tap(PANEL + "/Deck" + ROW + "/Frame/Relic");
		Program.Tap(DETAIL + "/TabRev");
		Assert.Equal("1 / 1", TextAt(DETAIL + "/Rev/Material0/Num"));
		Program.Tap(DETAIL + "/Rev/Material0/Frame Relic(Clone)/Relic");
		Program.Tap(POPUPS + "Relic Change(Clone)/F0/Frame Relic(Clone)/Relic");
		// The chosen copy of relic 1 is now recorded as the evolution's material.
		Assert.Equal(material.GetId(), Relics.GetRevMaterialIdFromIndex(1));
		Program.Tap(DETAIL + "/Rev/Evolve");
		Assert.Equal(Text("r10"), TextAt(POPUPS + "Relic Rev(Clone)/NameTo"));
		Program.Tap(POPUPS + "Relic Rev(Clone)/Evolve");

		// Single: the base and the material are both consumed, leaving only the evolved relic.
		BTItem evolved = Relics.GetAllItemList().Single();
		Assert.Equal(10, evolved._index);
		Assert.Equal(BTDataManager.Instance.GetRelicInfo(10).Rank, evolved._rank);
		Assert.Equal(new BTDouble(0).GetData(), Token(TOKEN.DIAMOND));
		Assert.Equal(Text("r10"), TextAt(POPUPS + "FxRevRelic(Clone)/Desc"));
		// The evolved relic comes off the deck: gear 0 is open again and the attack effect reads 0
		// until it is re-equipped.
		Assert.Equal(STATUS_GEAR.OPEN, User._gearRelics[0]._statusGear);
		Assert.Equal(0, Relics.GetEffectAtk(Defs.SPECIES.HUMAN, false));

		Back();
		Program.Tap(PANEL + "/Inven" + ROW + "/Button");
		// Re-equipped, it gives 15 for one value of the flag and 0 for the other.
		Assert.Equal(15, Relics.GetEffectAtk(Defs.SPECIES.HUMAN, false));
		Assert.Equal(0, Relics.GetEffectAtk(Defs.SPECIES.HUMAN, true));
	}

	[Fact]
	public void AMinionEvolvesWithItsMaterialCopyForDiamondsAndWithoutThemSaysSo() {
		StartNewGame();
		// Starter minion 6 and its material, minion 2, make minion 34.
		BTItem minion = Deck.GetAllItemList().Single(m => m._index == 6);
		Deck.ShowDetail(minion.GetId());
		Frames(1);
		Program.Tap(MINION_DETAIL + "/TabRev");
		Assert.Equal(Text("m34"), TextAt(MINION_DETAIL + "/Rev/To"));
		// The starter deck has no minion 2, hence 0 / 1, and Evolve answers with the uiPopup2
		// message.
		Assert.Equal(Text("m2") + " 0 / 1", TextAt(MINION_DETAIL + "/Rev/Material0"));
		Program.Tap(MINION_DETAIL + "/Rev/Evolve");
		Assert.Equal(Text("uiPopup2"), TextAt(POPUPS + "Common(Clone)/Desc"));
		Back();
		Back();

		BuyMinion(2);
		// One diamond short of COST_REVOLUTION[0], so the evolution fails with uiPopup0 and the
		// deck keeps all five minions.
		User.AssignToken(TOKEN.DIAMOND, new BTDouble(Defs.COST_REVOLUTION[0] - 1), true);
		Deck.ShowDetail(minion.GetId());
		Frames(1);
		Program.Tap(MINION_DETAIL + "/TabRev");
		Program.Tap(MINION_DETAIL + "/Rev/Material0");
		Program.Tap(POPUPS + "Minion Change(Clone)/F0/Frame Minion(Clone)");
		Assert.Equal(Text("m2") + " 1 / 1", TextAt(MINION_DETAIL + "/Rev/Material0"));
		Program.Tap(MINION_DETAIL + "/Rev/Evolve");
		Assert.Equal(Text("uiPopup0"), TextAt(POPUPS + "Common(Clone)/Desc"));
		Assert.Equal(5, Deck.GetAllItemList().Count);
		Back();

		User.AssignToken(TOKEN.DIAMOND, new BTDouble(Defs.COST_REVOLUTION[0]), true);
		// The minion detail is still open after the message is closed, so Evolve can be tapped
		// again.
		Program.Tap(MINION_DETAIL + "/Rev/Evolve");
		Assert.Equal("100", TextAt(POPUPS + "Minion Rev(Clone)/Cost"));
		Program.Tap(POPUPS + "Minion Rev(Clone)/Evolve");
		// Both the base and the material copy leave the deck; the evolved minion is on the deck in
		// their place.
		Assert.DoesNotContain(Deck.GetAllItemList(), m => m._index == 6 || m._index == 2);
		BTItem evolved = Deck.GetAllItemList().Single(m => m._index == 34);
		Assert.Equal(BTDataManager.Instance.GetMinionInfo(34).Rank, evolved._rank);
		Assert.True(evolved._isOnDeck);
		Assert.Equal(new BTDouble(0).GetData(), Token(TOKEN.DIAMOND));
		Assert.Equal(Text("m34"), TextAt(POPUPS + "FxRevMinion(Clone)/Desc"));
		Assert.Null(Program.Find(MINION_DETAIL));

		// The shop shows how an evolved minion is made.
		Back();
		Deck.GetShopList()[0] = new BTShopItem(34, TYPE_SHOP_ITEM.NORMAL);
		Deck.ClickGotoSub();
		Program.Tap("Game/Canvas/Shop/Minion/Table/CellShopMinion(Clone)/Recipe");
		Assert.NotNull(Program.Find(POPUPS + "Minion Rev Material(Clone)/From/Frame Minion(Clone)"));
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void AfterTheGateEvolutionsAndTheRelicShopTicketGoThroughTheServer() {
		StartNewGame();
		User.SetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50, true);
		User.AssignToken(TOKEN.DIAMOND, new BTDouble(Defs.COST_REVOLUTION_RELIC[0]), true);
		BTItem relic = BuyRelic(0);
		BuyRelic(1);

		Relics.ShowDetail(relic.GetId());
		Frames(1);
		Program.Tap(DETAIL + "/TabRev");
		Program.Tap(DETAIL + "/Rev/Evolve");
		Program.Tap(POPUPS + "Relic Rev(Clone)/Evolve");
		// Two frames let the server round trip finish before the checks.
		Frames(2);
		Assert.Equal(10, Relics.GetAllItemList().Single()._index);
		Assert.Equal(new BTDouble(0).GetData(), Token(TOKEN.DIAMOND));

		// The server keeps the balance: a minion evolution it can't pay changes nothing.
		BuyMinion(2);
		// The local balance is set to the price, yet after the attempt it reads 0: the server's
		// count, which never received these diamonds, decides.
		User.AssignToken(TOKEN.DIAMOND, new BTDouble(Defs.COST_REVOLUTION[0]), true);
		Deck.ShowDetail(Deck.GetAllItemList().Single(m => m._index == 6).GetId());
		Frames(1);
		Program.Tap(MINION_DETAIL + "/TabRev");
		Program.Tap(MINION_DETAIL + "/Rev/Evolve");
		Program.Tap(POPUPS + "Minion Rev(Clone)/Evolve");
		Frames(2);
		Assert.Equal(5, Deck.GetAllItemList().Count);
		Assert.Equal(new BTDouble(0).GetData(), Token(TOKEN.DIAMOND));
		Back();

		// Giving the server the diamonds lets the still-open Minion Rev popup's Evolve succeed.
		BTLambdaAPI.Instance.CallAddDia(Defs.COST_REVOLUTION[0]);
		Frames(2);
		Program.Tap(POPUPS + "Minion Rev(Clone)/Evolve");
		Frames(2);
		Assert.Contains(Deck.GetAllItemList(), m => m._index == 34);
		// Five minions, less the base and the material, plus the evolved one, leave four.
		Assert.Equal(4, Deck.GetAllItemList().Count);

		// The relic shop's ticket is the relic one.
		User.AssignToken(TOKEN.RELIC_TICKET, new BTDouble(1), true);
		// The refresh spends the single RELIC_TICKET and fills the shop back to MAX_NUM_RELIC_SHOP
		// after the two relic buys emptied rows.
		Program.Tap(SHOP + "/Refresh");
		Frames(2);
		Assert.Equal(new BTDouble(0).GetData(), Token(TOKEN.RELIC_TICKET));
		Assert.Equal(Defs.MAX_NUM_RELIC_SHOP, Relics.GetShopList().Count);
	}
}
