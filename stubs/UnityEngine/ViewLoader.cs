// Stand-in for Unity's engine: the view loader, which reads a prefab (or the scene) from a JSON view file under Resources.
//
// View format (a file <path>.json under Resources, loaded by Resources.Load("<path>")):
//   object    = { "name": "Popup", "active": true, "components": [component...], "children": [object...] }
//               "active" defaults to true; "components" and "children" may be left out.
//   component = { "type": "TypeName", "fields": { "member": value, ... } }
//               "type": a short name, looked up in UnityEngine, UnityEngine.UI, then the global namespace of the
//               loaded assemblies (the game, "Assembly-CSharp"), or a full name ("Tacticsoft.TableView").
//               Every object has a Transform; "RectTransform" replaces it. [RequireComponent] types are added
//               by themselves; listing one after its requirer fills the same component.
//               "member": a field (any access level; "text" also finds the serialized m_Text) or a settable
//               property of that name. Other keys beside "type" and "fields" (such as "onClick") are members too.
//   value     = a number, string, bool or null; an enum member name ("GOLD"); an array for an array or List<T>;
//               { "ref": "Path/To/Child" } an object of this view by the path of names from the view root
//               ("" = the root), with "component": "TypeName" for one of its components (a field of a
//               component type takes that type's component by itself);
//               { "asset": "UI/Common/Frame Minion" } another Resources asset: a view (or the component of its
//               root for a field of a component type), or for a Sprite field a blank sprite (no file needed);
//               { "x": 0, "y": 1 } the members of a value such as Color, Vector2, Vector3 (unnamed members
//               keep their defaults);
//               for a UnityEvent (Button "onClick", Toggle "onValueChanged"): a list of persistent listeners
//               { "target": "Path", "component": "TypeName", "method": "Name", "arg": value }: the method of
//               that component (without "component": of the GameObject itself, as SetActive) with the single
//               fixed argument "arg", or with none; without "arg" a one-parameter method gets the event's value.
// An unknown type or member is logged as an error; a path or listener method that isn't there fails the load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine {
	internal static class ViewLoader {
		const BindingFlags k_Members = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

		class Context {
			internal string m_Path;
			internal GameObject m_Root;
			internal List<KeyValuePair<Component, JsonElement>> m_Components = new List<KeyValuePair<Component, JsonElement>>();
		}

		internal static GameObject Load(string file, string path) {
			JsonDocumentOptions options = new JsonDocumentOptions();
			options.AllowTrailingCommas = true;
			options.CommentHandling = JsonCommentHandling.Skip;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), options)) {
				Context ctx = new Context();
				ctx.m_Path = path;
				ctx.m_Root = Build(doc.RootElement, null, ctx);
				foreach (KeyValuePair<Component, JsonElement> entry in ctx.m_Components) {
					foreach (JsonProperty prop in entry.Value.EnumerateObject()) {
						if (prop.Name == "fields") {
							foreach (JsonProperty field in prop.Value.EnumerateObject()) {
								SetMember(entry.Key, field.Name, field.Value, ctx, entry.Key);
							}
						} else if (prop.Name != "type") {
							SetMember(entry.Key, prop.Name, prop.Value, ctx, entry.Key);
						}
					}
				}
				return ctx.m_Root;
			}
		}

		static GameObject Build(JsonElement e, Transform parent, Context ctx) {
			JsonElement v;
			GameObject go = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : "GameObject", false);
			if (e.TryGetProperty("active", out v)) {
				go.m_ActiveSelf = v.GetBoolean();
			}
			if (parent != null) {
				go.transform.m_Parent = parent;
				parent.m_Children.Add(go.transform);
			}
			if (e.TryGetProperty("components", out v)) {
				List<Component> required = new List<Component>();
				foreach (JsonElement c in v.EnumerateArray()) {
					Type type = ResolveType(c.GetProperty("type").GetString(), ctx);
					if (type == null) {
						continue;
					}
					Component comp = required.Find(r => r.GetType() == type);
					if (comp != null) {
						required.Remove(comp);
					} else {
						List<Component> before = new List<Component>(go.m_Components);
						comp = go.AddComponent(type);
						foreach (Component added in go.m_Components) {
							if (added != comp && !before.Contains(added)) {
								required.Add(added);
							}
						}
					}
					ctx.m_Components.Add(new KeyValuePair<Component, JsonElement>(comp, c));
				}
			}
			if (e.TryGetProperty("children", out v)) {
				foreach (JsonElement child in v.EnumerateArray()) {
					Build(child, go.transform, ctx);
				}
			}
			return go;
		}

		static Type ResolveType(string name, Context ctx) {
			Type type;
			if (s_Types.TryGetValue(name, out type)) {
				return type;
			}
			Assembly engine = typeof(Object).Assembly;
			type = engine.GetType("UnityEngine." + name) ?? engine.GetType("UnityEngine.UI." + name) ?? engine.GetType(name);
			if (type == null || !type.IsVisible) {
				type = null;
				try {
					Assembly.Load("Assembly-CSharp");
				} catch (IOException) {
				}
				foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies()) {
					type = asm.GetType(name);
					if (type != null) {
						break;
					}
				}
			}
			if (type == null) {
				Debug.LogError("View " + ctx.m_Path + ": no type " + name);
			} else {
				s_Types[name] = type;
			}
			return type;
		}

		// A field of that name, or its serialized m_ twin, or a settable property.
		static void SetMember(object target, string name, JsonElement json, Context ctx, Component viewOwner) {
			string twin = "m_" + char.ToUpperInvariant(name[0]) + name.Substring(1);
			for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType) {
				FieldInfo f = t.GetField(name, k_Members) ?? t.GetField(twin, k_Members);
				if (f != null) {
					f.SetValue(target, Convert(json, f.FieldType, ctx, f.GetValue(target)));
					if (viewOwner != null && !Cloner.SerializedFields(viewOwner.GetType()).Contains(f)) {
						Remember(viewOwner, f);
					}
					return;
				}
				PropertyInfo p = t.GetProperty(name, k_Members);
				if (p != null && p.CanWrite) {
					p.SetValue(target, Convert(json, p.PropertyType, ctx, p.CanRead ? p.GetValue(target) : null));
					if (viewOwner != null) {
						Remember(viewOwner, p);
					}
					return;
				}
			}
			Debug.LogError("View " + ctx.m_Path + ": " + target.GetType().Name + " has no member " + name);
		}

		static void Remember(Component c, MemberInfo m) {
			if (c.m_ViewMembers == null) {
				c.m_ViewMembers = new List<MemberInfo>();
			}
			c.m_ViewMembers.Add(m);
		}

		static object Convert(JsonElement json, Type type, Context ctx, object current) {
			switch (json.ValueKind) {
			case JsonValueKind.Null:
				return null;
			case JsonValueKind.True:
			case JsonValueKind.False:
				return json.GetBoolean();
			case JsonValueKind.String:
				if (type == typeof(char)) {
					return json.GetString()[0];
				}
				return type.IsEnum ? Enum.Parse(type, json.GetString()) : (object)json.GetString();
			case JsonValueKind.Number:
				if (type.IsEnum) {
					return Enum.ToObject(type, json.GetInt64());
				}
				if (type == typeof(object)) {
					int i;
					return json.TryGetInt32(out i) ? (object)i : json.GetSingle();
				}
				return System.Convert.ChangeType(json.GetDecimal(), type, CultureInfo.InvariantCulture);
			case JsonValueKind.Array:
				if (typeof(UnityEventBase).IsAssignableFrom(type)) {
					UnityEventBase ev = (UnityEventBase)(current ?? Activator.CreateInstance(type, true));
					foreach (JsonElement listener in json.EnumerateArray()) {
						AddListener(ev, listener, ctx);
					}
					return ev;
				}
				Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
				foreach (JsonElement item in json.EnumerateArray()) {
					items.Add(Convert(item, element, ctx, null));
				}
				if (!type.IsArray) {
					return items;
				}
				Array array = Array.CreateInstance(element, items.Count);
				items.CopyTo(array, 0);
				return array;
			}
			JsonElement v;
			if (json.TryGetProperty("ref", out v)) {
				GameObject go = v.GetString() == "" ? ctx.m_Root : FindObject(v.GetString(), ctx);
				if (json.TryGetProperty("component", out v)) {
					return go.GetComponent(ResolveType(v.GetString(), ctx));
				}
				return typeof(Component).IsAssignableFrom(type) || type.IsInterface ? go.GetComponent(type) : (object)go;
			}
			if (json.TryGetProperty("asset", out v)) {
				if (type == typeof(Sprite)) {
					return Resources.BlankSprite(v.GetString());
				}
				Object asset = Resources.Load(v.GetString(), type.IsInterface ? typeof(Object) : type);
				if (asset == null) {
					Debug.LogError("View " + ctx.m_Path + ": no asset " + v.GetString());
				}
				return asset;
			}
			object value = current ?? Activator.CreateInstance(type, true);
			foreach (JsonProperty member in json.EnumerateObject()) {
				SetMember(value, member.Name, member.Value, ctx, null);
			}
			return value;
		}

		static GameObject FindObject(string path, Context ctx) {
			Transform t = ctx.m_Root.transform.Find(path);
			if (t == null) {
				throw new InvalidDataException("View " + ctx.m_Path + ": no object " + path);
			}
			return t.gameObject;
		}

		static void AddListener(UnityEventBase ev, JsonElement json, Context ctx) {
			JsonElement v;
			GameObject go = json.GetProperty("target").GetString() == "" ? ctx.m_Root : FindObject(json.GetProperty("target").GetString(), ctx);
			PersistentCall call = new PersistentCall();
			call.m_Target = json.TryGetProperty("component", out v) ? (Object)go.GetComponent(ResolveType(v.GetString(), ctx)) : go;
			if (call.m_Target == null) {
				throw new InvalidDataException("View " + ctx.m_Path + ": no component " + v.GetString() + " on " + go.name);
			}
			string method = json.GetProperty("method").GetString();
			call.m_HasArgument = json.TryGetProperty("arg", out v);
			Type eventArg = null;
			for (Type t = ev.GetType(); t != null; t = t.BaseType) {
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(UnityEvent<>)) {
					eventArg = t.GetGenericArguments()[0];
				}
			}
			for (Type t = call.m_Target.GetType(); t != null && call.m_Method == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(k_Members)) {
					ParameterInfo[] ps = m.GetParameters();
					bool fits = call.m_HasArgument ? ps.Length == 1 : ps.Length == 0 || (ps.Length == 1 && eventArg != null && ps[0].ParameterType.IsAssignableFrom(eventArg));
					if (m.Name == method && fits && !m.IsGenericMethodDefinition) {
						call.m_Method = m;
						break;
					}
				}
			}
			if (call.m_Method == null) {
				throw new InvalidDataException("View " + ctx.m_Path + ": no method " + method + " on " + call.m_Target.GetType().Name);
			}
			if (call.m_HasArgument) {
				call.m_Argument = Convert(v, call.m_Method.GetParameters()[0].ParameterType, ctx, null);
			}
			ev.m_PersistentCalls.Add(call);
		}
	}
}
