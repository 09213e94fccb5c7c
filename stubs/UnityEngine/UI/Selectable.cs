// Stand-in for UnityEngine.UI Selectable, Button, Slider and Toggle (Unity UI): interactable controls that raise their UnityEvents.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public class Selectable : UIBehaviour {
		[SerializeField] private bool m_Interactable = true;

		public bool interactable {
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		// Interactable unless a CanvasGroup above says otherwise.
		public virtual bool IsInteractable() {
			if (!m_Interactable) {
				return false;
			}
			for (Transform t = transform; t != null; t = t.parent) {
				CanvasGroup g = t.GetComponent<CanvasGroup>();
				if (g != null && g.enabled && !g.interactable) {
					return false;
				}
			}
			return true;
		}
	}

	public class Button : Selectable, IPointerClickHandler {
		[Serializable]
		public class ButtonClickedEvent : UnityEvent {
		}

		[SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick {
			get { return m_OnClick; }
			set { m_OnClick = value; }
		}

		/// <summary>
		/// The stub ignores which button made the click. Unity's Button invokes onClick only for
		/// the left mouse button.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData) {
			if (IsActive() && IsInteractable()) {
				m_OnClick.Invoke();
			}
		}
	}

	public class Slider : Selectable {
		[Serializable]
		public class SliderEvent : UnityEvent<float> {
		}

		[SerializeField] private float m_MinValue = 0f;
		[SerializeField] private float m_MaxValue = 1f;
		[SerializeField] private float m_Value;
		[SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

		public float minValue {
			get { return m_MinValue; }
			set { m_MinValue = value; Set(m_Value); }
		}

		public float maxValue {
			get { return m_MaxValue; }
			set { m_MaxValue = value; Set(m_Value); }
		}

		public float value {
			get { return m_Value; }
			set { Set(value); }
		}

		public SliderEvent onValueChanged {
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}

		void Set(float input) {
			float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
			if (m_Value == v) {
				return;
			}
			m_Value = v;
			m_OnValueChanged.Invoke(v);
		}
	}

	public class Toggle : Selectable, IPointerClickHandler {
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> {
		}

		[SerializeField] private bool m_IsOn;
		[SerializeField] private ToggleEvent m_OnValueChanged = new ToggleEvent();

		public bool isOn {
			get { return m_IsOn; }
			set {
				if (m_IsOn == value) {
					return;
				}
				m_IsOn = value;
				m_OnValueChanged.Invoke(value);
			}
		}

		public ToggleEvent onValueChanged {
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}

		/// <summary>
		/// Any pointer button flips the toggle here, whereas Unity's Toggle reacts only to the left
		/// button. This stub also has no toggle group.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData) {
			if (IsActive() && IsInteractable()) {
				isOn = !isOn;
			}
		}
	}
}
