// Stand-in for the UnityEngine.UI controls (Unity engine, not rebuilt): Button, Toggle, Slider, InputField and
// Dropdown keep their values and raise their events as Unity does; Selectable.Press is the host's click, and the host
// raises InputField.onEndEdit when its `set` ends an edit.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	[Serializable]
	public struct ColorBlock {
		/// <summary>
		/// Unity's ColorBlock also holds selected and disabled colors, a color multiplier and a
		/// fade duration; this stub keeps only these three.
		/// </summary>
		public Color normalColor, highlightedColor, pressedColor;
		public static ColorBlock defaultColorBlock => new ColorBlock {
			normalColor = new Color32(255, 255, 255, 255), highlightedColor = new Color32(245, 245, 245, 255), pressedColor = new Color32(200, 200, 200, 255)
		};
	}

	public class Selectable : UIBehaviour {
		[SerializeField] bool m_Interactable = true;
		[SerializeField] ColorBlock m_Colors = ColorBlock.defaultColorBlock;
		[SerializeField] Graphic m_TargetGraphic;
		/// <summary>
		/// Unity's setter also clears the event system's selection when it makes the selected
		/// control non-interactable; this stub only stores the flag.
		/// </summary>
		public bool interactable { get => m_Interactable; set => m_Interactable = value; }
		public ColorBlock colors { get => m_Colors; set => m_Colors = value; }
		public Graphic targetGraphic { get => m_TargetGraphic; set => m_TargetGraphic = value; }

		// Unity's rule: interactable, and no enabled CanvasGroup on the object or above it forbids it.
		public virtual bool IsInteractable() {
			if (!m_Interactable) return false;
			foreach (var g in GetComponentsInParent<CanvasGroup>(true))
				if (g.enabled && !g.interactable) return false;
			return true;
		}
		public virtual void Select() => EventSystem.current?.SetSelectedGameObject(gameObject);

		// Host: a click on this control, as the EventSystem does it. Returns false when the click does not reach an
		// active control (inactive, or under a CanvasGroup that blocks raycasts) or the control is not interactable.
		// The click selects the object (a non-interactable one clears the selection); exceptions are logged.
		public bool Press() {
			if (!IsActive()) return false;
			foreach (var g in GetComponentsInParent<CanvasGroup>(true))
				if (g.enabled && !g.blocksRaycasts) return false;
			bool ok = IsInteractable();
			var es = EventSystem.current;
			try {
				if (es != null && (ok || es.currentSelectedGameObject != gameObject)) es.SetSelectedGameObject(ok ? gameObject : null);
				if (ok) Pressed();
			} catch (Exception e) { Debug.LogException(e); }
			return ok;
		}
		internal virtual void Pressed() { }
		internal virtual void OnSelected(bool selected) { }
	}

	public class Button : Selectable {
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
		internal override void Pressed() => m_OnClick.Invoke();
	}

	public class Toggle : Selectable {
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField] bool m_IsOn;
		public bool isOn {
			get => m_IsOn;
			set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
		}
		internal override void Pressed() => isOn = !isOn;
	}

	/// <summary>
	/// Pressed is not overridden, so Press only selects a slider here; in Unity a click on it also
	/// moves the value to the pointer.
	/// </summary>
	public class Slider : Selectable {
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		[SerializeField] float m_MinValue, m_MaxValue = 1f, m_Value;
		[SerializeField] bool m_WholeNumbers;
		[SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();
		public float minValue { get => m_MinValue; set { if (m_MinValue != value) { m_MinValue = value; Set(m_Value); } } }
		public float maxValue { get => m_MaxValue; set { if (m_MaxValue != value) { m_MaxValue = value; Set(m_Value); } } }
		public bool wholeNumbers { get => m_WholeNumbers; set { if (m_WholeNumbers != value) { m_WholeNumbers = value; Set(m_Value); } } }
		public virtual float value { get => m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; set => Set(value); }
		public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
		void Set(float input) {
			float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
			if (m_WholeNumbers) v = Mathf.Round(v);
			if (v == m_Value) return;
			m_Value = v;
			m_OnValueChanged.Invoke(v);
		}
	}

	public class InputField : Selectable {
		[SerializeField] Text m_TextComponent;
		[SerializeField] string m_Text = "";
		[NonSerialized] bool focused;
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		[SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
		public OnChangeEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		[SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
		public SubmitEvent onEndEdit { get => m_OnEndEdit; set => m_OnEndEdit = value; }
		public Text textComponent { get => m_TextComponent; set => m_TextComponent = value; }
		public string text {
			get => m_Text;
			set { value ??= ""; if (m_Text == value) return; m_Text = value; if (m_TextComponent != null) m_TextComponent.text = value; m_OnValueChanged.Invoke(value); }
		}
		public bool isFocused => focused;
		/// <summary>
		/// Unity also needs a text component with a font and takes focus on its next update; this
		/// stub takes focus at once.
		/// </summary>
		public void ActivateInputField() { if (IsActive() && IsInteractable()) focused = true; }
		public void DeactivateInputField() => focused = false;
		internal override void OnSelected(bool selected) { if (selected) ActivateInputField(); else DeactivateInputField(); }
	}

	/// <summary>
	/// Pressed is not overridden, so Press only selects a dropdown here; in Unity a click opens its
	/// list of options.
	/// </summary>
	public class Dropdown : Selectable {
		[Serializable]
		public class OptionData {
			[SerializeField] string m_Text;
			public OptionData() { }
			public OptionData(string text) { m_Text = text; }
			public string text { get => m_Text; set => m_Text = value; }
		}
		[Serializable] public class DropdownEvent : UnityEvent<int> { }
		[SerializeField] Text m_CaptionText;
		[SerializeField] List<OptionData> m_Options = new List<OptionData>();
		[SerializeField] int m_Value;
		[SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();
		public Text captionText { get => m_CaptionText; set { m_CaptionText = value; RefreshShownValue(); } }
		public List<OptionData> options { get => m_Options; set { m_Options = value; RefreshShownValue(); } }
		public DropdownEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
		// As Unity: ignored while there are no options; clamped to them; the event fires on change.
		public int value {
			get => m_Value;
			set {
				if (value == m_Value || m_Options.Count == 0) return;
				m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
				RefreshShownValue();
				m_OnValueChanged.Invoke(m_Value);
			}
		}
		public void AddOptions(List<string> options) {
			foreach (var o in options) m_Options.Add(new OptionData(o));
			RefreshShownValue();
		}
		public void ClearOptions() { m_Options.Clear(); m_Value = 0; RefreshShownValue(); }
		public void RefreshShownValue() {
			if (m_CaptionText != null) m_CaptionText.text = m_Options.Count > 0 ? m_Options[Mathf.Clamp(m_Value, 0, m_Options.Count - 1)].text : "";
		}
	}
}
