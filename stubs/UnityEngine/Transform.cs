// Stand-in for Unity's engine: Transform and RectTransform (hierarchy and plain position state, no layout).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();
		[SerializeField] internal Vector3 m_LocalPosition;
		[SerializeField] internal Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField] internal Vector3 m_LocalScale = Vector3.one;

		public Transform parent {
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform parent) {
			SetParent(parent, true);
		}

		public void SetParent(Transform parent, bool worldPositionStays) {
			if (ReferenceEquals(parent, m_Parent)) {
				return;
			}
			Vector3 world = position;
			EngineHost.Detach(this);
			m_Parent = parent;
			if (parent != null) {
				parent.m_Children.Add(this);
			} else {
				EngineHost.s_Roots.Add(gameObject);
			}
			// Only the world position is kept here. Unity's SetParent with worldPositionStays also
			// keeps world rotation and scale, which stay local in this stub.
			if (worldPositionStays) {
				position = world;
			}
			EngineHost.SyncTree(gameObject);
		}

		// World position is the parents' positions plus the local one; rotation and scale don't compose here.
		public Vector3 position {
			get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
			set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
		}

		public Vector3 localPosition {
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Quaternion rotation {
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; }
		}

		public Vector3 localScale {
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		public Matrix4x4 localToWorldMatrix {
			get { return Matrix4x4.TRS(position, rotation, m_LocalScale); }
		}

		public void Rotate(Vector3 eulers) {
			m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle) {
			Rotate(new Vector3(xAngle, yAngle, zAngle));
		}

		public int childCount {
			get { return m_Children.Count; }
		}

		/// <summary>
		/// A bad index throws the List's ArgumentOutOfRangeException in this stub, unlike Unity,
		/// which throws a UnityException ("Transform child out of bounds").
		/// </summary>
		public Transform GetChild(int index) {
			return m_Children[index];
		}

		// A child by name, or a path of names ("Panel/Button").
		public Transform Find(string n) {
			Transform t = this;
			foreach (string part in n.Split('/')) {
				Transform next = null;
				foreach (Transform child in t.m_Children) {
					if (child.name == part && IsAlive(child)) {
						next = child;
						break;
					}
				}
				if (next == null) {
					return null;
				}
				t = next;
			}
			return t;
		}

		public void SetAsLastSibling() {
			if (m_Parent != null) {
				m_Parent.m_Children.Remove(this);
				m_Parent.m_Children.Add(this);
			} else {
				EngineHost.s_Roots.Remove(gameObject);
				EngineHost.s_Roots.Add(gameObject);
			}
		}

		public IEnumerator GetEnumerator() {
			return new List<Transform>(m_Children).GetEnumerator();
		}
	}

	public sealed class RectTransform : Transform {
		[SerializeField] Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		[SerializeField] Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		[SerializeField] Vector2 m_OffsetMin;
		[SerializeField] Vector2 m_OffsetMax;

		public Vector2 anchorMin {
			get { return m_AnchorMin; }
			set { m_AnchorMin = value; }
		}

		public Vector2 anchorMax {
			get { return m_AnchorMax; }
			set { m_AnchorMax = value; }
		}

		public Vector2 offsetMin {
			get { return m_OffsetMin; }
			set { m_OffsetMin = value; }
		}

		public Vector2 offsetMax {
			get { return m_OffsetMax; }
			set { m_OffsetMax = value; }
		}

		// Takes the place of the GameObject's plain Transform, keeping its parent, children and local state.
		internal void ReplaceTransform(Transform old) {
			m_Parent = old.m_Parent;
			m_Children = old.m_Children;
			m_LocalPosition = old.m_LocalPosition;
			m_LocalRotation = old.m_LocalRotation;
			m_LocalScale = old.m_LocalScale;
			foreach (Transform child in m_Children) {
				child.m_Parent = this;
			}
			if (m_Parent != null) {
				m_Parent.m_Children[m_Parent.m_Children.IndexOf(old)] = this;
			}
			old.m_Destroyed = true;
		}
	}
}
