using System;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

// Plays Unity's part for the game scene: sets the data folder, instantiates the scene view, marks
// scene 1 active and runs frames. Reads typed commands from standard input, one a line:
//   tap PATH       click the Button (or flip the Toggle) of the active object at that hierarchy path
//                  (a name#N in a path is the N-th active object of that name, from 0)
//   key escape     press the back key for one frame
//   wait SECONDS   run frames of game time (wall-clock time passes with it, as on a phone)
//   show [PATH]    print the active objects under PATH with their texts and button states
//   quit           stop
public static class Program {
	const float FRAME = 1f / 30f;
	const string SCENE_VIEW = "Scenes/Game";

	public static int Main(string[] args) {
		string dataPath = Path.Combine(Environment.CurrentDirectory, "playdata");
		for (int i = 0; i < args.Length - 1; i++) {
			if (args[i] == "--data") {
				dataPath = args[i + 1];
			}
		}
		Start(dataPath);

		string line;
		while (!EngineHost.QuitRequested && (line = System.Console.ReadLine()) != null) {
			string[] parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) {
				continue;
			}
			string arg = parts.Length > 1 ? parts[1].Trim() : "";
			switch (parts[0]) {
			case "tap":
				Tap(arg);
				break;
			case "key":
				Key(arg);
				break;
			case "wait":
				Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
				break;
			case "show":
				Show(arg);
				break;
			case "quit":
				return 0;
			default:
				System.Console.WriteLine("unknown command: " + parts[0]);
				break;
			}
		}
		if (EngineHost.QuitRequested) {
			System.Console.WriteLine("application quit");
		}
		return 0;
	}

	// What Unity does when the game starts: a fresh engine on the data folder, scene 1 loaded and its
	// first second of frames run.
	public static void Start(string dataPath) {
		EngineHost.Reset();
		Directory.CreateDirectory(dataPath);
		EngineHost.SetPersistentDataPath(Path.GetFullPath(dataPath));
		EngineHost.SetActiveScene(1);
		GameObject scene = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(SCENE_VIEW));
		scene.name = "Game";
		Run(1f);
	}

	// Runs frames for the given seconds of game time, keeping pace with the wall clock because the
	// game's timers read it.
	public static void Run(float seconds) {
		DateTime start = DateTime.UtcNow;
		int frames = Math.Max(1, (int)Math.Round(seconds / FRAME));
		for (int i = 0; i < frames && !EngineHost.QuitRequested; i++) {
			EngineHost.Tick(FRAME);
			TimeSpan ahead = start.AddSeconds((i + 1) * FRAME) - DateTime.UtcNow;
			if (ahead > TimeSpan.Zero) {
				Thread.Sleep(ahead);
			}
		}
	}

	public static void Tap(string path) {
		GameObject go = Find(path);
		if (go == null) {
			System.Console.WriteLine("no active object at " + path);
			return;
		}
		Button button = go.GetComponent<Button>();
		Toggle toggle = go.GetComponent<Toggle>();
		if ((button == null || !button.interactable) && (toggle == null || !toggle.interactable)) {
			System.Console.WriteLine("nothing to tap at " + path);
			return;
		}
		// Unity's event system logs an exception of a click handler and goes on; so does the tap.
		try {
			if (button != null && button.interactable) {
				button.onClick.Invoke();
			}
			else {
				toggle.isOn = !toggle.isOn;
			}
		}
		catch (Exception e) {
			Debug.LogError(e.ToString());
		}
		Run(FRAME);
	}

	public static void Key(string name) {
		if (name != "escape") {
			System.Console.WriteLine("unknown key: " + name);
			return;
		}
		EngineHost.SetKey(KeyCode.Escape, true);
		EngineHost.Tick(FRAME);
		EngineHost.SetKey(KeyCode.Escape, false);
		Run(FRAME);
	}

	// The active object at a path of names from a scene root, e.g. "Game/Canvas/Option".
	public static GameObject Find(string path) {
		string[] names = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
		foreach (GameObject root in EngineHost.RootObjects) {
			if (names.Length == 0 || !root.activeSelf || root.name != names[0]) {
				continue;
			}
			Transform t = root.transform;
			for (int i = 1; i < names.Length && t != null; i++) {
				Transform next = null;
				string[] nameAt = names[i].Split('#');
				int skip = nameAt.Length > 1 ? int.Parse(nameAt[1]) : 0;
				for (int c = 0; c < t.childCount; c++) {
					Transform child = t.GetChild(c);
					if (child.gameObject.activeSelf && child.name == nameAt[0] && skip-- == 0) {
						next = child;
						break;
					}
				}
				t = next;
			}
			if (t != null) {
				return t.gameObject;
			}
		}
		return null;
	}

	public static void Show(string path) {
		StringBuilder sb = new StringBuilder();
		if (path.Length == 0) {
			foreach (GameObject root in EngineHost.RootObjects) {
				if (root.activeSelf) {
					Print(sb, root.transform, 0);
				}
			}
		}
		else {
			GameObject go = Find(path);
			if (go == null) {
				System.Console.WriteLine("no active object at " + path);
				return;
			}
			Print(sb, go.transform, 0);
		}
		System.Console.Write(sb.ToString());
	}

	static void Print(StringBuilder sb, Transform t, int depth) {
		sb.Append(' ', depth * 2).Append(t.name);
		Text text = t.GetComponent<Text>();
		if (text != null && !string.IsNullOrEmpty(text.text)) {
			sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
		}
		Button button = t.GetComponent<Button>();
		if (button != null) {
			sb.Append(button.interactable ? " [button]" : " [button, disabled]");
		}
		Toggle toggle = t.GetComponent<Toggle>();
		if (toggle != null) {
			sb.Append(toggle.isOn ? " [toggle on]" : " [toggle off]");
		}
		sb.Append('\n');
		for (int i = 0; i < t.childCount; i++) {
			Transform child = t.GetChild(i);
			if (child.gameObject.activeSelf) {
				Print(sb, child, depth + 1);
			}
		}
	}
}
