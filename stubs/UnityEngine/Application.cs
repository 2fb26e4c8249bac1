// Stand-in for Unity's engine: Application, Screen, SystemInfo, Time, Input, Debug, WWW and the scene manager, read from EngineHost.
using System;
using System.IO;
using System.Text;

namespace UnityEngine {
	public static class Application {
		public static SystemLanguage systemLanguage {
			get { return EngineHost.SystemLanguage; }
		}

		public static string persistentDataPath {
			get {
				Directory.CreateDirectory(EngineHost.s_PersistentDataPath);
				return EngineHost.s_PersistentDataPath;
			}
		}

		public static string version {
			get { return EngineHost.Version; }
		}

		/// <summary>
		/// Nothing is opened. The URL is written to standard error and kept in
		/// EngineHost.LastOpenedUrl, whereas Unity hands it to the system's browser.
		/// </summary>
		public static void OpenURL(string url) {
			Console.Error.WriteLine("OpenURL: " + url);
			EngineHost.LastOpenedUrl = url;
		}

		/// <summary>
		/// This only sets EngineHost.QuitRequested and returns, whereas Unity's player shuts the
		/// application down.
		/// </summary>
		public static void Quit() {
			EngineHost.QuitRequested = true;
		}

		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		/// <summary>
		/// Each message is written to standard error with its tag, and errors and exceptions are
		/// counted in EngineHost.ErrorCount; Unity writes them to its own player log instead.
		/// </summary>
		internal static void Log(LogType type, string tag, object message, string stackTrace) {
			if (type == LogType.Error || type == LogType.Exception) {
				EngineHost.ErrorCount++;
			}
			Console.Error.WriteLine("[" + tag + "] " + message);
			if (logMessageReceived != null) {
				logMessageReceived(message == null ? "Null" : message.ToString(), stackTrace, type);
			}
		}
	}

	public enum LogType {
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}

	public static class Screen {
		public static int width {
			get { return EngineHost.ScreenWidth; }
		}

		public static int height {
			get { return EngineHost.ScreenHeight; }
		}
	}

	public static class SystemInfo {
		public static string deviceModel {
			get { return EngineHost.DeviceModel; }
		}

		public static string deviceUniqueIdentifier {
			get { return EngineHost.DeviceUniqueIdentifier; }
		}
	}

	public static class Time {
		internal static float s_TimeScale = 1f;

		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static int frameCount { get; internal set; }

		public static float timeScale {
			get { return s_TimeScale; }
			set { s_TimeScale = value; }
		}

		public static float realtimeSinceStartup {
			get { return (float)EngineHost.s_Clock.Elapsed.TotalSeconds; }
		}
	}

	public static class Input {
		public static bool GetKey(KeyCode key) {
			return EngineHost.s_Keys.Contains(key);
		}
	}

	/// <summary>
	/// Only six of Unity's key codes are defined here, with Unity's numbers, so no other key can be
	/// asked for.
	/// </summary>
	public enum KeyCode {
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Menu = 319
	}

	public static class Debug {
		public static void Log(object message) {
			Application.Log(LogType.Log, "log", message, "");
		}

		public static void LogFormat(string format, params object[] args) {
			Log(string.Format(format, args));
		}

		public static void LogWarning(object message) {
			Application.Log(LogType.Warning, "warning", message, "");
		}

		public static void LogError(object message) {
			Application.Log(LogType.Error, "error", message, "");
		}

		public static void LogException(Exception exception) {
			Application.Log(LogType.Exception, "error", exception, exception.StackTrace);
		}
	}

	public class WWW {
		const string k_Forbidden = "@&;:<>=?\"'/\\!#%+$,{}|^[]`";

		// Unity's form encoding: space becomes '+'; reserved characters and non-ASCII bytes become %xx.
		public static string EscapeURL(string s) {
			StringBuilder sb = new StringBuilder();
			foreach (byte b in Encoding.UTF8.GetBytes(s)) {
				if (b == ' ') {
					sb.Append('+');
				} else if (b < 32 || b > 126 || k_Forbidden.IndexOf((char)b) >= 0) {
					sb.Append('%').Append(b.ToString("x2"));
				} else {
					sb.Append((char)b);
				}
			}
			return sb.ToString();
		}
	}

	public enum SystemLanguage {
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}
}

namespace UnityEngine.EventSystems {
	// Pointer events come from Unity's event system; the stand-in has no pointer: play's hold raises them.
	public class PointerEventData {
	}

	public interface IPointerDownHandler {
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler {
		void OnPointerUp(PointerEventData eventData);
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		internal int m_BuildIndex;

		public int buildIndex {
			get { return m_BuildIndex; }
		}
	}

	public static class SceneManager {
		public static Scene GetActiveScene() {
			Scene scene = new Scene();
			scene.m_BuildIndex = EngineHost.s_ActiveScene;
			return scene;
		}
	}
}

namespace UnityEngine.SocialPlatforms {
	public struct Range {
		public int from;
		public int count;

		public Range(int fromValue, int valueCount) {
			from = fromValue;
			count = valueCount;
		}
	}
}

namespace UnityEngine.Advertisements {
	// The scripts only import this namespace.
	internal static class Placeholder {
	}
}

namespace UnityEngine.Analytics {
	// The scripts only import this namespace.
	internal static class Placeholder {
	}
}
