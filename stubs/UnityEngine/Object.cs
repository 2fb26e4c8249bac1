// Stand-in for Unity's engine: UnityEngine.Object (instance ids, fake null, Instantiate, Destroy, Find) and the script attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		static int s_NextInstanceID;

		int m_InstanceID = ++s_NextInstanceID;
		string m_Name = "";
		internal bool m_Destroyed;

		public virtual string name {
			get { return m_Name; }
			set { m_Name = value; }
		}

		public int GetInstanceID() {
			return m_InstanceID;
		}

		public override string ToString() {
			return name + " (" + GetType().FullName + ")";
		}

		// A destroyed Object compares equal to null, as in Unity.
		internal static bool IsAlive(Object o) {
			return (object)o != null && !o.m_Destroyed;
		}

		/// <summary>
		/// Only these operators treat a destroyed Object as null, because Equals and GetHashCode
		/// are not overridden in this stub. In Unity, Equals(null) on a destroyed Object is also
		/// true.
		/// </summary>
		public static bool operator ==(Object x, Object y) {
			bool xAlive = IsAlive(x), yAlive = IsAlive(y);
			if (!xAlive || !yAlive) {
				return !xAlive && !yAlive;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) {
			return !(x == y);
		}

		public static implicit operator bool(Object exists) {
			return IsAlive(exists);
		}

		// Assets other than GameObjects and Components (Sprite, TextAsset, Material) are copied member by member.
		internal virtual Object CloneAsset() {
			Object copy = (Object)MemberwiseClone();
			copy.m_InstanceID = ++s_NextInstanceID;
			copy.name = name + "(Clone)";
			return copy;
		}

		public static Object Instantiate(Object original) {
			return Instantiate(original, null, false);
		}

		public static Object Instantiate(Object original, Transform parent) {
			return Instantiate(original, parent, false);
		}

		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) {
			if (!IsAlive(original)) {
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null) {
				return original.CloneAsset();
			}
			GameObject source = go != null ? go : comp.gameObject;
			Dictionary<Object, Object> map = Cloner.CloneTree(source, parent, instantiateInWorldSpace);
			return map[original];
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Instantiate(original, position, rotation, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) {
			Object clone = Instantiate(original, parent, false);
			Transform t = clone is GameObject g ? g.transform : clone is Component c ? c.transform : null;
			if (t != null) {
				t.position = position;
				t.rotation = rotation;
			}
			return clone;
		}

		public static T Instantiate<T>(T original) where T : Object {
			return (T)Instantiate((Object)original, null, false);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object {
			return (T)Instantiate((Object)original, parent, false);
		}

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object {
			return (T)Instantiate((Object)original, parent, worldPositionStays);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			return (T)Instantiate((Object)original, position, rotation, null);
		}

		// Destroyed at the end of the current frame (or t seconds of game time later), as in Unity.
		public static void Destroy(Object obj) {
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t) {
			if (IsAlive(obj)) {
				EngineHost.ScheduleDestroy(obj, t);
			}
		}

		public static void DontDestroyOnLoad(Object target) {
			// The stand-in loads no other scene, so every scene object already survives.
		}

		public static Object FindObjectOfType(Type type) {
			foreach (Component c in EngineHost.SceneComponents(type, false)) {
				return c;
			}
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object {
			return FindObjectOfType(typeof(T)) as T;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute {
		public Type m_Type0;

		/// <summary>
		/// Only the one-type constructor exists here, unlike Unity, whose RequireComponent also
		/// takes two or three types (m_Type1, m_Type2).
		/// </summary>
		public RequireComponent(Type requiredComponent) {
			m_Type0 = requiredComponent;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute {
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {
	}
}
