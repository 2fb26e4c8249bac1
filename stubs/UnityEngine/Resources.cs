// Stand-in for Unity's engine: Resources.Load from EngineHost.ResourcesPath, with TextAsset and blank Sprite assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine {
	public static class Resources {
		// Loaded assets by kind and path: the same path gives the same asset, as in Unity.
		internal static Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		public static Object Load(string path) {
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object {
			return Load(path, typeof(T)) as T;
		}

		// <path>.json is a view (a GameObject prefab), <path>.txt/.bytes a TextAsset, <path>.png a blank Sprite.
		public static Object Load(string path, Type systemTypeInstance) {
			string file = Path.Combine(EngineHost.ResourcesPath, path);
			bool wantsPrefab = systemTypeInstance.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(systemTypeInstance);
			if (wantsPrefab && File.Exists(file + ".json")) {
				GameObject view = (GameObject)Cached("view:" + path, () => ViewLoader.Load(file + ".json", path));
				return systemTypeInstance.IsInstanceOfType(view) ? view : view.GetComponent(systemTypeInstance);
			}
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) {
				foreach (string ext in new string[] { ".txt", ".bytes" }) {
					if (File.Exists(file + ext)) {
						return Cached("text:" + path, () => new TextAsset(File.ReadAllBytes(file + ext), Path.GetFileName(path)));
					}
				}
			}
			if (systemTypeInstance.IsAssignableFrom(typeof(Sprite)) && File.Exists(file + ".png")) {
				return BlankSprite(path);
			}
			return null;
		}

		// The placeholder for a piece of art: no pixels, named after its Resources path.
		internal static Sprite BlankSprite(string path) {
			return (Sprite)Cached("sprite:" + path, () => {
				Sprite sprite = new Sprite();
				sprite.name = path;
				return sprite;
			});
		}

		static Object Cached(string key, Func<Object> load) {
			Object asset;
			if (!s_Cache.TryGetValue(key, out asset) || asset == null) {
				asset = load();
				s_Cache[key] = asset;
			}
			return asset;
		}
	}

	public class TextAsset : Object {
		byte[] m_Bytes;

		internal TextAsset(byte[] bytes, string name) {
			m_Bytes = bytes;
			this.name = name;
		}

		public byte[] bytes {
			get { return m_Bytes; }
		}

		public string text {
			get {
				using (StreamReader reader = new StreamReader(new MemoryStream(m_Bytes), Encoding.UTF8, true)) {
					return reader.ReadToEnd();
				}
			}
		}

		public override string ToString() {
			return text;
		}
	}

	public class Sprite : Object {
		public Rect rect {
			get { return new Rect(0f, 0f, 0f, 0f); }
		}
	}
}
