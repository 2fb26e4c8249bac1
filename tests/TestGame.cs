using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game is one static state: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The helpers the test classes share (`using static TestGame;`): a game of the test's own, frames of game time
// and what the screen and the player show.
public static class TestGame {
	// A data folder of the test's own, not made yet.
	public static string NewDataFolder() {
		return Path.Combine(Path.GetTempPath(), "bt-test-" + Guid.NewGuid().ToString("N"));
	}

	// A new player in English on a new data folder, which it returns for a second start.
	public static string StartNewGame() {
		EngineHost.SystemLanguage = SystemLanguage.English;
		string data = NewDataFolder();
		Program.Start(data);
		return data;
	}

	// Game time only, as fast as the frames run, until done or maxSeconds: the battle counts Time.deltaTime.
	public static void FramesUntil(Func<bool> done, float maxSeconds, float frame = 1f / 30f) {
		for (float t = 0; t < maxSeconds && !done(); t += frame) {
			EngineHost.Tick(frame);
		}
	}

	// n frames: the server answers on a later frame.
	public static void Frames(int n) {
		for (int i = 0; i < n; i++) {
			EngineHost.Tick(1f / 30f);
		}
	}

	// The text of the active object at path, which must be there.
	public static string TextAt(string path) {
		GameObject go = Program.Find(path);
		Assert.True(go != null, "no active object at " + path);
		return go.GetComponent<Text>().text;
	}

	// The game's text for a key in the current language.
	public static string Text(string key) {
		return BTDataManager.Instance.GetLocalizedString(key);
	}

	// The player's amount of a token, as the save holds it.
	public static string Token(TOKEN token) {
		return User.GetToken(token).GetData();
	}

	// The player's diamonds.
	public static int Dia() {
		return User.GetToken(TOKEN.DIAMOND).GetInt1000ForSecure();
	}

	// The player.
	public static BTLocalUser User {
		get { return BTLocalUser.Instance; }
	}

	// The player's minions.
	public static BTMyDeckController Deck {
		get { return BTGameController.Instance.m_myDeckC; }
	}
}
