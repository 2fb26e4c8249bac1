// Stand-in for Unity's engine: GameObject (components, activation, SendMessage, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum SendMessageOptions {
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class GameObject : Object {
		internal List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		// False for assets (views loaded by Resources): they take part in no frame, only their clones do.
		internal bool m_InScene;

		public GameObject() : this("New Game Object", true) {
		}

		public GameObject(string name) : this(name, true) {
		}

		internal GameObject(string name, bool inScene) {
			this.name = name;
			m_InScene = inScene;
			Attach(new Transform());
			if (inScene) {
				EngineHost.s_Roots.Add(this);
			}
		}

		public Transform transform {
			get { return (Transform)m_Components[0]; }
		}

		public GameObject gameObject {
			get { return this; }
		}

		public bool activeSelf {
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy {
			get {
				Transform p = transform.parent;
				return m_ActiveSelf && (p == null || p.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value) {
			if (m_ActiveSelf == value) {
				return;
			}
			m_ActiveSelf = value;
			EngineHost.SyncTree(this);
		}

		internal void Attach(Component c) {
			c.m_GameObject = this;
			m_Components.Add(c);
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType) {
			// Only m_Type0 is added in this stub; Unity adds every type that a RequireComponent
			// attribute names.
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) {
					AddComponent(req.m_Type0);
				}
			}
			if (componentType == typeof(Transform) || (componentType == typeof(RectTransform) && transform is RectTransform)) {
				return transform;
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			if (c is RectTransform rt) {
				rt.ReplaceTransform(transform);
				m_Components[0] = rt;
				rt.m_GameObject = this;
				return rt;
			}
			Attach(c);
			if (m_InScene && c is MonoBehaviour mb) {
				EngineHost.Register(mb);
				EngineHost.Sync(mb);
			}
			return c;
		}

		public T GetComponent<T>() {
			return (T)(object)GetComponent(typeof(T));
		}

		// Types may be interfaces, as in Unity (GetComponent<IMagicCaller>()).
		public Component GetComponent(Type type) {
			foreach (Component c in m_Components) {
				if (type.IsInstanceOfType(c) && IsAlive(c)) {
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>() {
			List<T> found = new List<T>();
			Collect(found, false, true);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>() {
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive) {
			T[] found = GetComponentsInChildren<T>(includeInactive);
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() {
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			List<T> found = new List<T>();
			Collect(found, includeInactive, false);
			return found.ToArray();
		}

		void Collect<T>(List<T> found, bool includeInactive, bool selfOnly) {
			if (!selfOnly && !includeInactive && !activeInHierarchy) {
				return;
			}
			foreach (Component c in m_Components) {
				if (c is T t && IsAlive(c)) {
					found.Add(t);
				}
			}
			if (!selfOnly) {
				foreach (Transform child in transform.m_Children) {
					child.gameObject.Collect(found, includeInactive, false);
				}
			}
		}

		public T GetComponentInParent<T>() {
			for (Transform t = transform; t != null; t = t.parent) {
				if (t.gameObject.activeInHierarchy) {
					Component c = t.gameObject.GetComponent(typeof(T));
					if (c != null) {
						return (T)(object)c;
					}
				}
			}
			return default(T);
		}

		public void SendMessage(string methodName) {
			Messages.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value) {
			Messages.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			Messages.SendMessage(this, methodName, value, true, options);
		}

		// Active scene objects only, by name or by path from a root ("Canvas/Popup").
		public static GameObject Find(string name) {
			bool isPath = name.Contains("/");
			foreach (GameObject root in EngineHost.s_Roots) {
				if (!IsAlive(root) || !root.m_ActiveSelf) {
					continue;
				}
				GameObject found = isPath ? FindPath(root, name.TrimStart('/')) : FindName(root, name);
				if (found != null) {
					return found;
				}
			}
			return null;
		}

		static GameObject FindPath(GameObject root, string path) {
			int slash = path.IndexOf('/');
			if (root.name != path.Substring(0, slash)) {
				return null;
			}
			Transform t = root.transform.Find(path.Substring(slash + 1));
			return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
		}

		static GameObject FindName(GameObject go, string name) {
			if (go.name == name) {
				return go;
			}
			foreach (Transform child in go.transform.m_Children) {
				if (child.gameObject.m_ActiveSelf) {
					GameObject found = FindName(child.gameObject, name);
					if (found != null) {
						return found;
					}
				}
			}
			return null;
		}
	}
}
