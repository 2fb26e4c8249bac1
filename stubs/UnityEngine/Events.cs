// Stand-in for Unity's engine: UnityEvent with runtime listeners and the persistent listeners that views set.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	// A listener set in a view: a method of an object or component, with at most one fixed argument.
	// Without a fixed argument, a one-parameter method takes the event's own argument.
	internal class PersistentCall {
		internal Object m_Target;
		internal MethodInfo m_Method;
		internal bool m_HasArgument;
		internal object m_Argument;

		internal void Invoke(object[] eventArgs) {
			if (m_Target == null) {
				return;
			}
			object[] args = m_Method.GetParameters().Length == 0 ? null : m_HasArgument ? new object[] { m_Argument } : eventArgs;
			try {
				m_Method.Invoke(m_Target, args);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
		}
	}

	[Serializable]
	public abstract class UnityEventBase {
		internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

		// Removes the listeners added from code; those set in a view stay, as in Unity.
		public abstract void RemoveAllListeners();

		internal void InvokePersistent(object[] eventArgs) {
			foreach (PersistentCall call in m_PersistentCalls.ToArray()) {
				call.Invoke(eventArgs);
			}
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase {
		List<UnityAction> m_Calls = new List<UnityAction>();

		public void AddListener(UnityAction call) {
			m_Calls.Add(call);
		}

		public void RemoveListener(UnityAction call) {
			m_Calls.Remove(call);
		}

		public override void RemoveAllListeners() {
			m_Calls.Clear();
		}

		public void Invoke() {
			InvokePersistent(null);
			foreach (UnityAction call in m_Calls.ToArray()) {
				call();
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase {
		List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) {
			m_Calls.Add(call);
		}

		public void RemoveListener(UnityAction<T0> call) {
			m_Calls.Remove(call);
		}

		public override void RemoveAllListeners() {
			m_Calls.Clear();
		}

		public void Invoke(T0 arg0) {
			InvokePersistent(new object[] { arg0 });
			foreach (UnityAction<T0> call in m_Calls.ToArray()) {
				call(arg0);
			}
		}
	}
}
