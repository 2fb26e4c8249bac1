// Stand-in for Unity's engine: Component, Behaviour, MonoBehaviour (coroutines, Invoke) and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject m_GameObject;
		// Members a view set beyond the serialized fields; Instantiate copies them too.
		internal List<MemberInfo> m_ViewMembers;

		public GameObject gameObject {
			get { return m_GameObject; }
		}

		public Transform transform {
			get { return m_GameObject.transform; }
		}

		public override string name {
			get { return m_GameObject != null ? m_GameObject.name : base.name; }
			set {
				if (m_GameObject != null) {
					m_GameObject.name = value;
				} else {
					base.name = value;
				}
			}
		}

		public T GetComponent<T>() {
			return m_GameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type) {
			return m_GameObject.GetComponent(type);
		}

		public T[] GetComponents<T>() {
			return m_GameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>() {
			return m_GameObject.GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive) {
			return m_GameObject.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>() {
			return m_GameObject.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			return m_GameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>() {
			return m_GameObject.GetComponentInParent<T>();
		}

		public void SendMessage(string methodName) {
			m_GameObject.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value) {
			m_GameObject.SendMessage(methodName, value);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			m_GameObject.SendMessage(methodName, value, options);
		}
	}

	public class Behaviour : Component {
		[SerializeField] internal bool m_Enabled = true;

		public bool enabled {
			get { return m_Enabled; }
			set {
				if (m_Enabled == value) {
					return;
				}
				m_Enabled = value;
				if (this is MonoBehaviour mb) {
					EngineHost.Sync(mb);
				}
			}
		}

		public bool isActiveAndEnabled {
			get { return m_Enabled && m_GameObject.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_OnEnableCalled;
		internal bool m_Registered;

		public Coroutine StartCoroutine(IEnumerator routine) {
			if (!gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(this, routine);
			EngineHost.s_Coroutines.Add(co);
			co.Step();
			return co;
		}

		public void StopCoroutine(Coroutine routine) {
			if (routine != null && routine.m_Owner == this) {
				routine.m_Done = true;
			}
		}

		public void StopCoroutine(IEnumerator routine) {
			foreach (Coroutine co in EngineHost.s_Coroutines) {
				if (co.m_Owner == this && co.m_Routine == routine) {
					co.m_Done = true;
				}
			}
		}

		public void StopAllCoroutines() {
			EngineHost.StopCoroutines(this);
		}

		// Calls the method by name after time seconds of game time, on a frame.
		public void Invoke(string methodName, float time) {
			// A method name that the behaviour lacks is dropped without any message in this stub
			// when it comes due, while Unity logs an error that the method couldn't be called.
			EngineHost.s_Invokes.Add(new EngineHost.Pending(this, methodName, Time.time + time));
		}

		public void CancelInvoke() {
			EngineHost.s_Invokes.RemoveAll(p => p.m_Target == this);
		}

		public void CancelInvoke(string methodName) {
			EngineHost.s_Invokes.RemoveAll(p => p.m_Target == this && p.m_Method == methodName);
		}
	}

	public class YieldInstruction {
	}

	public class WaitForSeconds : YieldInstruction {
		internal float m_Seconds;

		public WaitForSeconds(float seconds) {
			m_Seconds = seconds;
		}
	}

	// A running coroutine: nested IEnumerators run as part of it; it resumes after Update.
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal bool m_Done;
		Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		int m_LastFrame;
		float m_ResumeTime;
		Coroutine m_WaitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			m_Owner = owner;
			m_Routine = routine;
			m_Stack.Push(routine);
		}

		internal bool CanResume {
			get { return !m_Done && Time.frameCount > m_LastFrame && Time.time >= m_ResumeTime && (m_WaitFor == null || m_WaitFor.m_Done); }
		}

		internal void Step() {
			m_LastFrame = Time.frameCount;
			m_WaitFor = null;
			while (!m_Done) {
				if (m_Stack.Count == 0) {
					m_Done = true;
					return;
				}
				IEnumerator top = m_Stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					Debug.LogException(e);
					m_Done = true;
					return;
				}
				if (!more) {
					m_Stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested) {
					m_Stack.Push(nested);
					continue;
				}
				if (current is WaitForSeconds wait) {
					m_ResumeTime = Time.time + wait.m_Seconds;
				} else if (current is Coroutine other) {
					m_WaitFor = other;
				}
				return;
			}
		}
	}
}
