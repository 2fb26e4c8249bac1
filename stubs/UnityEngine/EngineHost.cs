// Stand-in for Unity's engine: EngineHost, the stand-in's own part that plays Unity's player loop (frames, lifecycle messages, destroys, settings).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine {
	public static class EngineHost {
		internal class Pending {
			internal Object m_Target;
			internal string m_Method;
			internal float m_Time;

			internal Pending(Object target, string method, float time) {
				m_Target = target;
				m_Method = method;
				m_Time = time;
			}
		}

		internal static List<GameObject> s_Roots = new List<GameObject>();
		internal static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static List<Pending> s_Invokes = new List<Pending>();
		static List<Pending> s_Destroys = new List<Pending>();
		internal static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
		internal static Stopwatch s_Clock = Stopwatch.StartNew();
		internal static int s_ActiveScene;
		internal static string s_PersistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-standin", "persistent");
		static string s_ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static string ResourcesPath {
			get { return s_ResourcesPath; }
			set {
				s_ResourcesPath = value;
				Resources.s_Cache.Clear();
			}
		}

		public static SystemLanguage SystemLanguage { get; set; } = LanguageOf(CultureInfo.CurrentUICulture);
		/// <summary>
		/// ScreenWidth and ScreenHeight stay at these fixed values until a caller sets them, while
		/// Unity's screen size follows the real display or window.
		/// </summary>
		public static int ScreenWidth { get; set; } = 720;
		public static int ScreenHeight { get; set; } = 1280;
		/// <summary>
		/// Stays "PC" until set, where Unity reports the model name of the device it runs on.
		/// </summary>
		public static string DeviceModel { get; set; } = "PC";
		// Stable for a machine and data folder, as Unity's is for a device: each data folder is a device.
		public static string DeviceUniqueIdentifier { get; set; } = DeviceId(s_PersistentDataPath);
		public static string Version { get; set; } = "1.0";
		public static bool QuitRequested { get; internal set; }
		public static int ErrorCount { get; set; }
		public static string LastOpenedUrl { get; internal set; }

		// The scene's root objects in creation order.
		public static IEnumerable<GameObject> RootObjects {
			get { return s_Roots.FindAll(Object.IsAlive); }
		}

		public static void SetPersistentDataPath(string path) {
			s_PersistentDataPath = path;
			DeviceUniqueIdentifier = DeviceId(path);
			PlayerPrefs.s_Store = null;
		}

		static string DeviceId(string path) {
			return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName + "/" + path))).ToLowerInvariant();
		}

		public static void SetActiveScene(int buildIndex) {
			s_ActiveScene = buildIndex;
		}

		public static void SetKey(KeyCode key, bool down) {
			if (down) {
				s_Keys.Add(key);
			} else {
				s_Keys.Remove(key);
			}
		}

		public static void Pause(bool paused) {
			foreach (MonoBehaviour b in s_Behaviours.ToArray()) {
				if (Object.IsAlive(b) && b.gameObject.activeInHierarchy) {
					Messages.Call(b, "OnApplicationPause", paused);
				}
			}
		}

		static SystemLanguage LanguageOf(CultureInfo culture) {
			if (culture.TwoLetterISOLanguageName == "zh") {
				return culture.Name.Contains("Hant") || culture.Name.EndsWith("TW") || culture.Name.EndsWith("HK") || culture.Name.EndsWith("MO") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
			}
			CultureInfo neutral = culture.IsNeutralCulture ? culture : culture.Parent;
			SystemLanguage language;
			return Enum.TryParse(neutral.EnglishName.Split(' ')[0], out language) && language != SystemLanguage.Unknown ? language : SystemLanguage.English;
		}

		// One frame: time, pending Starts, Updates, due Invokes, coroutines, then the frame's destroys.
		public static void Tick(float deltaTime) {
			// The step is taken whole, with no cap like Unity's Time.maximumDeltaTime, and the
			// frame calls only Start and Update, never FixedUpdate or LateUpdate as Unity's player
			// loop does.
			Time.frameCount++;
			Time.unscaledDeltaTime = deltaTime;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.unscaledTime += deltaTime;
			Time.time += Time.deltaTime;

			MonoBehaviour[] behaviours = s_Behaviours.ToArray();
			foreach (MonoBehaviour b in behaviours) {
				if (b.m_OnEnableCalled && !b.m_Started && !b.m_Destroyed) {
					b.m_Started = true;
					Messages.Call(b, "Start");
				}
			}
			foreach (MonoBehaviour b in behaviours) {
				if (b.m_OnEnableCalled && b.m_Started && !b.m_Destroyed) {
					Messages.Call(b, "Update");
				}
			}
			foreach (Pending p in s_Invokes.ToArray()) {
				if (p.m_Time <= Time.time && s_Invokes.Remove(p) && Object.IsAlive(p.m_Target)) {
					Messages.Call((MonoBehaviour)p.m_Target, p.m_Method);
				}
			}
			foreach (Coroutine co in s_Coroutines.ToArray()) {
				if (co.CanResume) {
					co.Step();
				}
			}
			s_Coroutines.RemoveAll(co => co.m_Done);

			List<Pending> due;
			while ((due = s_Destroys.FindAll(p => p.m_Time <= Time.time)).Count > 0) {
				s_Destroys.RemoveAll(due.Contains);
				foreach (Pending p in due) {
					DestroyNow(p.m_Target);
				}
			}
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
		}

		// Destroys every scene object at once, without messages, and clears the engine's state.
		public static void Reset() {
			foreach (GameObject root in s_Roots) {
				foreach (Component c in root.GetComponentsInChildren<Component>(true)) {
					c.gameObject.m_Destroyed = true;
					c.m_Destroyed = true;
				}
			}
			s_Roots.Clear();
			s_Behaviours.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_Destroys.Clear();
			s_Keys.Clear();
			Resources.s_Cache.Clear();
			PlayerPrefs.s_Store = null;
			Time.frameCount = 0;
			Time.deltaTime = Time.unscaledDeltaTime = Time.time = Time.unscaledTime = 0f;
			Time.timeScale = 1f;
			QuitRequested = false;
			ErrorCount = 0;
			LastOpenedUrl = null;
		}

		internal static void Register(MonoBehaviour b) {
			b.m_Registered = true;
			s_Behaviours.Add(b);
		}

		// Brings a behaviour's messages in line with its state: Awake the first time its object is active
		// in the hierarchy, then OnEnable/OnDisable as "active and enabled" changes.
		internal static void Sync(MonoBehaviour b) {
			if (!b.m_Registered || b.m_Destroyed) {
				return;
			}
			GameObject go = b.gameObject;
			if (!b.m_Awoken && go.activeInHierarchy) {
				b.m_Awoken = true;
				Messages.Call(b, "Awake");
			}
			bool active = go.activeInHierarchy;
			bool should = active && b.m_Enabled;
			if (should != b.m_OnEnableCalled) {
				b.m_OnEnableCalled = should;
				Messages.Call(b, should ? "OnEnable" : "OnDisable");
			}
			if (!active) {
				StopCoroutines(b);
			}
		}

		internal static void SyncTree(GameObject go) {
			if (!go.m_InScene || go.m_Destroyed) {
				return;
			}
			foreach (Component c in go.m_Components.ToArray()) {
				if (c is MonoBehaviour b) {
					Sync(b);
				}
			}
			foreach (Transform child in go.transform.m_Children.ToArray()) {
				SyncTree(child.gameObject);
			}
		}

		internal static void StopCoroutines(MonoBehaviour b) {
			foreach (Coroutine co in s_Coroutines) {
				if (ReferenceEquals(co.m_Owner, b)) {
					co.m_Done = true;
				}
			}
		}

		// Takes a transform out of its parent's children, or out of the scene's roots.
		internal static void Detach(Transform t) {
			if (t.m_Parent != null) {
				t.m_Parent.m_Children.Remove(t);
			} else {
				s_Roots.Remove(t.gameObject);
			}
			t.m_Parent = null;
		}

		internal static void ScheduleDestroy(Object obj, float t) {
			s_Destroys.Add(new Pending(obj, null, Time.time + t));
		}

		// A GameObject goes with its children and components: OnDisable, then OnDestroy for those that woke.
		internal static void DestroyNow(Object obj) {
			if (!Object.IsAlive(obj)) {
				return;
			}
			if (obj is Transform) {
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
				return;
			}
			GameObject go = obj as GameObject;
			List<Component> dying = new List<Component>();
			if (go != null) {
				dying.AddRange(go.GetComponentsInChildren<Component>(true));
			} else if (obj is Component) {
				dying.Add((Component)obj);
			}
			foreach (Component c in dying) {
				if (c is MonoBehaviour b && b.m_OnEnableCalled) {
					b.m_OnEnableCalled = false;
					Messages.Call(b, "OnDisable");
				}
			}
			foreach (Component c in dying) {
				if (c is MonoBehaviour b && b.m_Awoken) {
					Messages.Call(b, "OnDestroy");
				}
			}
			if (go != null) {
				Detach(go.transform);
			} else if (obj is Component) {
				((Component)obj).gameObject.m_Components.Remove((Component)obj);
			}
			foreach (Component c in dying) {
				c.m_Destroyed = true;
				c.gameObject.m_Destroyed |= go != null;
				if (c is MonoBehaviour b) {
					StopCoroutines(b);
				}
			}
			obj.m_Destroyed = true;
		}

		// Components of a type on the scene's objects, depth first from the roots.
		internal static List<Component> SceneComponents(Type type, bool includeInactive) {
			List<Component> found = new List<Component>();
			foreach (GameObject root in s_Roots.ToArray()) {
				foreach (Component c in root.GetComponentsInChildren<Component>(includeInactive)) {
					if (type.IsInstanceOfType(c)) {
						found.Add(c);
					}
				}
			}
			return found;
		}
	}

	// Unity's messages by name: a method of any access level, found from the most derived class up.
	internal static class Messages {
		static Dictionary<(Type, string, Type), MethodInfo> s_Methods = new Dictionary<(Type, string, Type), MethodInfo>();

		internal static MethodInfo Find(Type type, string name, Type argType) {
			(Type, string, Type) key = (type, name, argType);
			MethodInfo found;
			if (s_Methods.TryGetValue(key, out found)) {
				return found;
			}
			for (Type t = type; t != null && found == null && t != typeof(Object); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					ParameterInfo[] ps = m.GetParameters();
					if (m.Name == name && !m.IsGenericMethodDefinition && (argType == null ? ps.Length == 0 : ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(argType))) {
						found = m;
						break;
					}
				}
			}
			s_Methods[key] = found;
			return found;
		}

		internal static void Call(MonoBehaviour b, string name) {
			Invoke(b, Find(b.GetType(), name, null), null);
		}

		internal static void Call(MonoBehaviour b, string name, object arg) {
			Invoke(b, Find(b.GetType(), name, arg.GetType()), new object[] { arg });
		}

		static bool Invoke(object target, MethodInfo m, object[] args) {
			if (m == null) {
				return false;
			}
			try {
				m.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		// Every MonoBehaviour of the object with a method of that name, taking the value or nothing.
		internal static void SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options) {
			bool received = false;
			foreach (Component c in go.m_Components.ToArray()) {
				if (c is MonoBehaviour && Object.IsAlive(c)) {
					Type t = c.GetType();
					MethodInfo withArg = hasValue ? Find(t, name, value == null ? typeof(object) : value.GetType()) : null;
					received |= withArg != null ? Invoke(c, withArg, new object[] { value }) : Invoke(c, Find(t, name, null), null);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + name + " has no receiver!");
			}
		}
	}
}
