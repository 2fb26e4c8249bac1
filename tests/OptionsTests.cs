/*
 * Tests the options popup and the code-based account features by tapping through the running game
 * scene and reading back popup texts. StartNewGame returns the data folder, and Program.Start on a
 * folder restarts the game from that save, so one test can quit, restart and check what survived.
 * ServerState reads the server's JSON state file, and the coupon and rebirth tests take their
 * codes from it with regexes. Save, load, coupon and mail checks run a few frames after each
 * confirm so server replies can land.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

// The options, coupon, save and load by code, mail and the start's prompts, through the game scene
// as play/ starts it; the game server stand-in answers from a state file of the test's own.
public class OptionsTests {
	const string POPUP = "Game/Canvas/Popup/";
	const string OPTION = POPUP + "Option(Clone)";
	const string COUPON = POPUP + "Option Coupon(Clone)";
	const string LOAD = POPUP + "Option Load(Clone)";

	/// <summary>
	/// Opens the options popup from the HUD and then one of its buttons.
	/// </summary>
	static void Open(string button) {
		Program.Tap("Game/Canvas/HUD/Option");
		Program.Tap(OPTION + "/" + button);
	}

	/// <summary>
	/// Each character needs a key of the same name under the popup's Keys.
	/// </summary>
	static void Type(string popup, string code) {
		foreach (char c in code) {
			Program.Tap(popup + "/Keys/" + c);
		}
	}

	static string ServerState() {
		// Falls back to the persistent data path when no state folder has been set.
		return File.ReadAllText(Path.Combine(GameServer.Server.StateFolder ?? Application.persistentDataPath, "gameserver.json"));
	}

	static string SaveToCode() {
		Open("Save");
		Program.Tap(POPUP + "Option Save(Clone)/Confirm");
		// Two frames let the server reply fill in the code label.
		Frames(2);
		return TextAt(POPUP + "Option Save(Clone)/Code");
	}

	static string Player() {
		BTLocalUser user = BTLocalUser.Instance;
		// Minion entries are sorted, so two players compare equal whatever the list order.
		string minions = string.Join(",", BTGameController.Instance.m_myDeckC.GetAllItemList().Select(m => m._index + ":" + m._isOnDeck).OrderBy(s => s));
		// Gold, floor, user id and minions together form a fingerprint for comparing players
		// across restarts.
		return string.Format("{0} {1} {2} {3}", user.GetToken(TOKEN.GOLD).GetData(), user.GetCurrentFloor(), user.GetUserId(), minions);
	}

	// A save past stage 50, made through the game's own setters and save.
	static void StartPastStage50(string data) {
		Program.Start(data);
		BTLocalUser.Instance.SetCurrentFloor(51);
		BTLocalUser.Instance.SetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50, true);
		BTLocalUser.Instance.SaveMB();
		// The second Start makes the game begin from the save just written.
		Program.Start(data);
	}

	[Fact]
	public void OptionsShowTheUsersInfo() {
		StartNewGame();

		Open("Info");

		// The options popup's Uid label stays empty for a new player.
		Assert.Equal("", TextAt(OPTION + "/Uid"));
		Assert.Equal("Name: <color=#ffffff>nobody</color>", TextAt(POPUP + "Option Info(Clone)/Name"));
		Assert.Equal("ID: <color=#ffffff>" + BTLocalUser.Instance.GetUserId() + "</color>", TextAt(POPUP + "Option Info(Clone)/Id"));
		// A new player's id is eight digits.
		Assert.Matches("^[0-9]{8}$", BTLocalUser.Instance.GetUserId());
		Assert.Equal("Best Stage: <color=#ffffff>0</color>", TextAt(POPUP + "Option Info(Clone)/MaxStage"));
	}

	[Fact]
	public void ConfirmingKoreanQuitsAndTheNextStartIsInKorean() {
		string data = StartNewGame();
		Open("Language");

		Program.Tap(POPUP + "Option Language(Clone)/Table/CellLanguage(Clone)#1");
		Assert.Equal("한국어\nAre you sure?", TextAt(POPUP + "ConfirmLanguage(Clone)/Desc"));
		Program.Tap(POPUP + "ConfirmLanguage(Clone)/Confirm");
		// Confirming a language only asks the engine to quit; the change takes effect on the next
		// start from the same folder.
		Assert.True(EngineHost.QuitRequested);

		Program.Start(data);
		Assert.Equal("약초 채집", TextAt("Game/Canvas/Quest/Table/QuestElement(Clone)/Name"));
	}

	[Fact]
	public void ACouponPaysOnceAndIsRefusedAfter() {
		StartNewGame();
		// Takes the code of a 100-diamond coupon from the server state.
		string code = Regex.Match(ServerState(), "\"Code\":\"([A-Z0-9]{8})\",\"Token\":\"DIAMOND\",\"Value\":100").Groups[1].Value;
		int dia = Dia();
		Open("Coupon");

		Type(COUPON, code);
		Program.Tap(COUPON + "/Confirm");
		Frames(2);
		Assert.Equal("You got Diamond x100!", TextAt(COUPON + "/Warning"));
		Assert.Equal(dia + 100, Dia());
		Assert.Equal(code, TextAt(COUPON + "/Last"));

		// The same code again is refused, and the balance stays at dia + 100.
		Type(COUPON, code);
		Program.Tap(COUPON + "/Confirm");
		Assert.Equal("This coupon has already been used.", TextAt(COUPON + "/Warning"));
		Assert.Equal(dia + 100, Dia());
	}

	[Fact]
	public void CouponsOfTheWrongLengthOrUnknownAreRefused() {
		StartNewGame();
		Open("Coupon");

		Program.Tap(COUPON + "/Confirm");
		// An empty code is refused before anything is sent.
		Assert.Equal("Please enter a coupon code.", TextAt(COUPON + "/Warning"));

		Type(COUPON, "ABC");
		Program.Tap(COUPON + "/Confirm");
		// A three-character code is refused as invalid.
		Assert.Equal("Invalid coupon code.", TextAt(COUPON + "/Warning"));

		// The keypad stops at 10 characters.
		Type(COUPON, "DEFGHIJKLM");
		// "ABC" plus ten more letters stops at ten characters.
		Assert.Equal("ABCDEFGHIJ", TextAt(COUPON + "/Code"));

		Program.Tap(COUPON + "/Keys/Back");
		Program.Tap(COUPON + "/Keys/Back");
		// Two Backs leave the eight characters "ABCDEFGH", which is sent to the server and refused
		// there.
		Program.Tap(COUPON + "/Confirm");
		Frames(2);
		Assert.Equal("Invalid coupon code.", TextAt(COUPON + "/Warning"));
		// The refusal appears only in the coupon popup's warning, not in a Common popup.
		Assert.True(Program.Find(POPUP + "Common(Clone)") == null);
	}

	[Fact]
	public void ASavedCodeLoadsTheSamePlayerIntoAnotherFolderAndLocksOutTheFirst() {
		// English is forced because the texts below are compared in English.
		EngineHost.SystemLanguage = SystemLanguage.English;
		string first = NewDataFolder(), second = NewDataFolder();
		// A fresh state folder keeps this test's server state apart from the others'.
		GameServer.Server.StateFolder = NewDataFolder();
		try {
			Program.Start(first);
			Program.Tap("Game/Canvas/Quest/Table/QuestElement(Clone)/Open");
			BTLocalUser.Instance.SetCurrentFloor(7);
			BTLocalUser.Instance.SaveMB();
			string player = Player();
			string code = SaveToCode();
			Assert.Matches("^[A-Z0-9]{8}$", code);

			Program.Start(second);
			Assert.NotEqual(player, Player());
			Open("Load");
			Type(LOAD, code);
			Program.Tap(LOAD + "/Confirm");
			Frames(2);
			Assert.Equal("Data loaded. The game will now restart.", TextAt(POPUP + "Common(Clone)/Desc"));
			Assert.NotNull(Program.Find(POPUP + "ExitForGameLoad(Clone)"));
			// 95 frames let the restart popup finish and request the quit.
			Frames(95);
			Assert.True(EngineHost.QuitRequested);

			Program.Start(second);
			Assert.Equal(player, Player());
			Open("Load");
			Type(LOAD, code);
			Program.Tap(LOAD + "/Confirm");
			Frames(2);
			// A code works only once.
			Assert.Equal("This code has already been used.", TextAt(POPUP + "Common(Clone)/Desc"));

			Program.Start(first);
			Frames(2);
			// The first folder's device no longer owns the account, so it shows its own id in the
			// mismatch popup.
			Assert.Equal("This account is in use on another device. (" + BTLocalUser.Instance.GetUserId() + ")", TextAt(POPUP + "NotMatchingDevice(Clone)/Info"));
			Program.Key("escape");
			// Escape does not close this popup, and the game still asks to quit.
			Assert.NotNull(Program.Find(POPUP + "NotMatchingDevice(Clone)"));
			Assert.True(EngineHost.QuitRequested);
		} finally {
			// Reset so that later tests go back to the default state location.
			GameServer.Server.StateFolder = null;
		}
	}

	[Fact]
	public void LoadRefusesShortAndUnknownCodesAndARebirthLoadWithoutItsRebirthCode() {
		StartNewGame();
		string code = SaveToCode();
		Program.Key("escape");
		Frames(10);
		// Escape closed only the save popup; the options popup is still open underneath, so Load
		// is tapped directly.
		Program.Tap(OPTION + "/Load");

		Type(LOAD, "ABC");
		Program.Tap(LOAD + "/Confirm");
		// A code shorter than eight characters is refused before anything is sent.
		Assert.Equal("The code is too short.", TextAt(POPUP + "Common(Clone)/Desc"));
		Program.Key("escape");
		Frames(10);

		// The keypad goes on from "ABC": "ABCZZZZZ".
		Type(LOAD, "ZZZZZ");
		Program.Tap(LOAD + "/Confirm");
		Frames(2);
		Assert.Equal("This code does not exist.", TextAt(POPUP + "Common(Clone)/Desc"));
		Program.Key("escape");
		Frames(10);

		// A plain save code sent as a rebirth load is refused.
		BTLambdaAPI.Instance.CallLoadRebirth(code);
		Frames(2);
		Assert.Equal("Could not load the data for this code.", TextAt(POPUP + "Common(Clone)/Desc"));
	}

	[Fact]
	public void ARebirthCodeTurnsTheLoadIntoARebirthLoad() {
		string data = StartNewGame();
		BTLocalUser.Instance.SetCurrentFloor(9);
		string player = Player();
		string code = SaveToCode();
		// Saving also writes a rebirth code into the server state, and it is taken from there.
		string rebirth = Regex.Match(ServerState(), "\"RebirthCodes\":\\[\"([A-Z0-9]{8})\"").Groups[1].Value;
		// The floor is lowered and saved so a successful load can be told apart by the floor 9
		// fingerprint.
		BTLocalUser.Instance.SetCurrentFloor(3);
		BTLocalUser.Instance.SaveMB();
		Program.Key("escape");
		Frames(10);
		Program.Tap(OPTION + "/Load");

		Type(LOAD, rebirth);
		Program.Tap(LOAD + "/Confirm");
		Frames(2);
		Assert.Equal("Load Rebirth Data", TextAt(LOAD + "/Title"));
		// The rebirth code switches the popup to rebirth mode, where Confirm gives way to
		// ConfirmRebirth and the save code is then asked for.
		Assert.Null(Program.Find(LOAD + "/Confirm"));
		Type(LOAD, code);
		Program.Tap(LOAD + "/ConfirmRebirth");
		Frames(2);
		Assert.NotNull(Program.Find(POPUP + "ExitForGameLoad(Clone)"));

		Program.Start(data);
		Assert.Equal(player, Player());
	}

	[Fact]
	public void PastStage50AMailIsReadAndClaimedWithItsDiamonds() {
		string data = StartNewGame();
		// Before stage 50 the HUD has no Mail button.
		Assert.Null(Program.Find("Game/Canvas/HUD/Mail"));
		StartPastStage50(data);
		Frames(2);
		string cell = POPUP + "Mail Box(Clone)/Table/CellMail(Clone)";
		int dia = Dia();
		// An unclaimed mail turns the badge white.
		Assert.Equal(Color.white, Program.Find("Game/Canvas/HUD/Mail/Badge").GetComponent<Image>().color);

		Program.Tap("Game/Canvas/HUD/Mail");
		Frames(2);
		Assert.Equal("Welcome", TextAt(cell + "/Title"));
		Assert.Equal("50", TextAt(cell + "/Reward0/Value"));
		Program.Tap(cell + "/Detail");
		Assert.Equal("Welcome, commander. A gift for your first steps.", TextAt(POPUP + "Mail Detail(Clone)/Desc"));
		Program.Key("escape");

		Program.Tap(cell + "/Take");
		Frames(4);
		Assert.Equal(dia + 50, Dia());
		// Claiming the mail also brings the player's honor to 30.
		Assert.Equal(30, BTLocalUser.Instance.GetToken(TOKEN.HONOR).GetInt1000ForSecure());
		Assert.False(Program.Find(cell + "/Take").GetComponent<Button>().interactable);
		Assert.Equal(Color.clear, Program.Find("Game/Canvas/HUD/Mail/Badge").GetComponent<Image>().color);
		// The claimed diamonds are recorded in the server state as server diamonds.
		Assert.Contains("\"Dia\":" + Dia() + ",\"IsServerDia\":true", ServerState());
	}

	[Fact]
	public void ANewerVersionOnTheServerAsksForTheUpdateAndSupportWritesAMail() {
		string data = NewDataFolder();
		Program.Start(data);
		// Raising the version in the state file makes the server newer than the game.
		File.WriteAllText(Path.Combine(data, "gameserver.json"), ServerState().Replace("\"Version\":\"1.0\"", "\"Version\":\"1.1\""));
		// The update prompt appears only on the next start.
		Assert.Null(Program.Find(POPUP + "MinorVersionUpdate(Clone)"));

		Program.Start(data);
		Frames(2);
		Program.Tap(POPUP + "MinorVersionUpdate(Clone)/Update");
		Assert.StartsWith("https://play.google.com/store/apps/details?id=", EngineHost.LastOpenedUrl);

		Program.Key("escape");
		Open("Support");
		// Support first asks for the privacy confirmation, then opens a mail link that carries the
		// user id.
		Program.Tap(POPUP + "PrivacyPopup(Clone)/Confirm");
		Assert.StartsWith("mailto:support@studio.example?subject=", EngineHost.LastOpenedUrl);
		Assert.Contains(BTLocalUser.Instance.GetUserId(), EngineHost.LastOpenedUrl);
	}
}
