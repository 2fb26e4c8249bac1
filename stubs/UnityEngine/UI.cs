// Stand-in for Unity's engine: the UI components (UnityEngine.UI) as plain state; a Button or Toggle is pressed through its event.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI {
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : MonoBehaviour {
		[SerializeField] Color m_Color = Color.white;

		public virtual Color color {
			get { return m_Color; }
			set { m_Color = value; }
		}

		public RectTransform rectTransform {
			get { return transform as RectTransform; }
		}
	}

	public class Image : Graphic {
		[SerializeField] Sprite m_Sprite;

		public Sprite sprite {
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}
	}

	public class Text : Graphic {
		[SerializeField] string m_Text = "";
		[SerializeField] int m_FontSize = 14;
		[SerializeField] bool m_ResizeTextForBestFit;

		public virtual string text {
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}

		public int fontSize {
			get { return m_FontSize; }
			set { m_FontSize = value; }
		}

		public bool resizeTextForBestFit {
			get { return m_ResizeTextForBestFit; }
			set { m_ResizeTextForBestFit = value; }
		}
	}

	[Serializable]
	public struct ColorBlock {
		public Color normalColor { get; set; }
		public Color highlightedColor { get; set; }
		public Color pressedColor { get; set; }
		public Color disabledColor { get; set; }
		public float colorMultiplier { get; set; }
		public float fadeDuration { get; set; }

		public static ColorBlock defaultColorBlock {
			get {
				ColorBlock cb = new ColorBlock();
				cb.normalColor = new Color(1f, 1f, 1f, 1f);
				cb.highlightedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f);
				cb.pressedColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 1f);
				cb.disabledColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 0.5019608f);
				cb.colorMultiplier = 1f;
				cb.fadeDuration = 0.1f;
				return cb;
			}
		}
	}

	public class Selectable : MonoBehaviour {
		[SerializeField] bool m_Interactable = true;
		[SerializeField] ColorBlock m_Colors = ColorBlock.defaultColorBlock;

		public bool interactable {
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		public ColorBlock colors {
			get { return m_Colors; }
			set { m_Colors = value; }
		}
	}

	public class Button : Selectable {
		[Serializable]
		public class ButtonClickedEvent : UnityEvent {
		}

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick {
			get { return m_OnClick; }
			set { m_OnClick = value; }
		}
	}

	public class Toggle : Selectable {
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> {
		}

		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField] bool m_IsOn;
		[SerializeField] ToggleGroup m_Group;

		public ToggleGroup group {
			get { return m_Group; }
			set { m_Group = value; }
		}

		// A new value is announced to the listeners, as in Unity; one turned on turns the others of
		// its group off first.
		public bool isOn {
			get { return m_IsOn; }
			set {
				if (m_IsOn == value) {
					return;
				}
				// Turning a grouped toggle off is always accepted here. Unity's ToggleGroup with
				// allowSwitchOff false keeps its last toggle on.
				m_IsOn = value;
				if (value && m_Group != null) {
					m_Group.NotifyToggleOn(this);
				}
				onValueChanged.Invoke(value);
			}
		}
	}

	// The toggles below it that name it as their group: one of them at a time is on.
	public class ToggleGroup : MonoBehaviour {
		internal void NotifyToggleOn(Toggle toggle) {
			// Only toggles under the group's object are reached here. Unity's group keeps its own
			// list of the toggles registered with it, wherever they sit.
			foreach (Toggle other in GetComponentsInChildren<Toggle>(true)) {
				if (other != toggle && other.group == this) {
					other.isOn = false;
				}
			}
		}
	}

	public class Slider : Selectable {
		[SerializeField] float m_MinValue;
		[SerializeField] float m_MaxValue = 1f;
		[SerializeField] float m_Value;

		public float value {
			get { return m_Value; }
			// This only clamps. Unity's Slider also announces the new value through
			// onValueChanged, which this stub lacks.
			set { m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); }
		}
	}
}
