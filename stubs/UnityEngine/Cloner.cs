// Stand-in for Unity's engine: Instantiate's copy of a GameObject tree and of its serialized state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine {
	internal static class Cloner {
		static Dictionary<Type, List<FieldInfo>> s_Serialized = new Dictionary<Type, List<FieldInfo>>();

		// Clones the tree, copies the state with references inside the tree remapped, then puts the clone
		// in the scene, where its behaviours wake. Returns original → clone for every object and component.
		internal static Dictionary<Object, Object> CloneTree(GameObject source, Transform parent, bool worldPositionStays) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CopyObjects(source, null, map);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Key is Component) {
					CopyState(pair.Key, pair.Value, map);
				}
			}
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (Object clone in map.Values) {
				if (clone is GameObject go) {
					go.m_InScene = true;
				} else if (clone is MonoBehaviour b) {
					behaviours.Add(b);
				}
			}
			if (parent != null) {
				root.transform.SetParent(parent, worldPositionStays);
			} else {
				EngineHost.s_Roots.Add(root);
			}
			foreach (MonoBehaviour b in behaviours) {
				EngineHost.Register(b);
			}
			EngineHost.SyncTree(root);
			return map;
		}

		static GameObject CopyObjects(GameObject src, Transform parent, Dictionary<Object, Object> map) {
			GameObject dst = new GameObject(src.name, false);
			dst.m_ActiveSelf = src.m_ActiveSelf;
			if (src.transform is RectTransform) {
				dst.AddComponent<RectTransform>();
			}
			map[src] = dst;
			map[src.transform] = dst.transform;
			if (parent != null) {
				dst.transform.m_Parent = parent;
				parent.m_Children.Add(dst.transform);
			}
			for (int i = 1; i < src.m_Components.Count; i++) {
				Component c = src.m_Components[i];
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				dst.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.m_Children) {
				CopyObjects(child.gameObject, dst.transform, map);
			}
			return dst;
		}

		static void CopyState(object src, object dst, Dictionary<Object, Object> map) {
			foreach (FieldInfo f in SerializedFields(src.GetType())) {
				object copy;
				if (TryCopy(f.GetValue(src), map, out copy)) {
					f.SetValue(dst, copy);
				}
			}
			Component c = src as Component;
			if (c != null && c.m_ViewMembers != null) {
				((Component)dst).m_ViewMembers = c.m_ViewMembers;
				foreach (MemberInfo m in c.m_ViewMembers) {
					FieldInfo f = m as FieldInfo;
					PropertyInfo p = m as PropertyInfo;
					object value = f != null ? f.GetValue(src) : p.GetValue(src), copy;
					copy = TryCopy(value, map, out copy) ? copy : value;
					if (f != null) {
						f.SetValue(dst, copy);
					} else {
						p.SetValue(dst, copy);
					}
				}
			}
		}

		// Unity's serialized fields: public or [SerializeField] instance fields, not readonly, not [NonSerialized].
		internal static List<FieldInfo> SerializedFields(Type type) {
			List<FieldInfo> fields;
			if (s_Serialized.TryGetValue(type, out fields)) {
				return fields;
			}
			fields = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)) {
						fields.Add(f);
					}
				}
			}
			s_Serialized[type] = fields;
			return fields;
		}

		// A value as Unity serializes it: references to objects of the tree remapped, others kept; arrays,
		// lists and [Serializable] classes copied; UnityEvents with their persistent listeners only.
		// False for what Unity doesn't serialize (dictionaries, delegates, plain classes): the clone keeps its own.
		static bool TryCopy(object value, Dictionary<Object, Object> map, out object copy) {
			copy = value;
			// A null stays null in the clone, whereas Unity's serializer does not keep null for
			// fields of serializable classes and gives the clone a new instance there.
			if (value == null) {
				return true;
			}
			Type type = value.GetType();
			Object o = value as Object;
			if (o != null) {
				Object mapped;
				copy = map.TryGetValue(o, out mapped) ? mapped : o;
				return true;
			}
			if (type.IsValueType || value is string) {
				return true;
			}
			if (value is Array array) {
				Array a = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) {
					object item;
					a.SetValue(TryCopy(array.GetValue(i), map, out item) ? item : array.GetValue(i), i);
				}
				copy = a;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object element in (IList)value) {
					object item;
					list.Add(TryCopy(element, map, out item) ? item : element);
				}
				copy = list;
				return true;
			}
			if (value is UnityEventBase ev) {
				UnityEventBase e = (UnityEventBase)Activator.CreateInstance(type, true);
				foreach (PersistentCall call in ev.m_PersistentCalls) {
					PersistentCall c = new PersistentCall();
					c.m_Method = call.m_Method;
					c.m_HasArgument = call.m_HasArgument;
					TryCopy(call.m_Target, map, out object target);
					TryCopy(call.m_Argument, map, out c.m_Argument);
					c.m_Target = (Object)target;
					e.m_PersistentCalls.Add(c);
				}
				copy = e;
				return true;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null) {
				copy = Activator.CreateInstance(type);
				// Nested [Serializable] values are copied here to any depth, whereas Unity's
				// serializer stops at its depth limit of ten.
				CopyState(value, copy, map);
				return true;
			}
			return false;
		}
	}
}
