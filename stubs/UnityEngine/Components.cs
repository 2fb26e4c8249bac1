// Stand-in for Unity's engine: the rendering, animation and sound components as plain state (nothing is drawn or played).
using System.Collections.Generic;

namespace UnityEngine {
	public class Animator : Behaviour {
		// The triggers set so far, last one last.
		public List<string> Triggers = new List<string>();

		public string LastTrigger {
			get { return Triggers.Count > 0 ? Triggers[Triggers.Count - 1] : null; }
		}

		public void SetTrigger(string name) {
			Triggers.Add(name);
		}
	}

	public class AudioSource : Behaviour {
		public int PlayCount;

		public void Play() {
			PlayCount++;
		}
	}

	public class Material : Object {
		public Dictionary<string, float> Floats = new Dictionary<string, float>();

		public void SetFloat(string name, float value) {
			Floats[name] = value;
		}

		public float GetFloat(string name) {
			float v;
			return Floats.TryGetValue(name, out v) ? v : 0f;
		}

		internal override Object CloneAsset() {
			Material copy = (Material)base.CloneAsset();
			copy.Floats = new Dictionary<string, float>(Floats);
			return copy;
		}
	}

	public class Renderer : Component {
		[SerializeField] Material m_Material;
		[SerializeField] bool m_Enabled = true;

		public bool enabled {
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		// Each renderer gets its own material on first use, as Unity's instanced material.
		public Material material {
			get {
				if (m_Material == null) {
					m_Material = new Material();
				}
				return m_Material;
			}
			set { m_Material = value; }
		}
	}

	public class SpriteRenderer : Renderer {
		[SerializeField] Sprite m_Sprite;
		[SerializeField] Color m_Color = Color.white;

		public Sprite sprite {
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		public Color color {
			get { return m_Color; }
			set { m_Color = value; }
		}
	}

	public class Camera : Behaviour {
		// The first active and enabled camera of the scene.
		public static Camera main {
			get {
				foreach (Component c in EngineHost.SceneComponents(typeof(Camera), false)) {
					if (((Camera)c).enabled) {
						return (Camera)c;
					}
				}
				return null;
			}
		}
	}

	public static class Gizmos {
		public static Color color { get; set; }
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		// Gizmos are editor drawing; the stand-in draws nothing and nothing sends OnDrawGizmos.
		public static void DrawWireSphere(Vector3 center, float radius) {
		}
	}
}
