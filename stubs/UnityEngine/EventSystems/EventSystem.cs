// Stand-in for UnityEngine.EventSystems (Unity UI): UIBehaviour, EventSystem, event data, raycast results and the raycaster base.
using System.Collections.Generic;

namespace UnityEngine.EventSystems {
	public abstract class UIBehaviour : MonoBehaviour {
		public virtual bool IsActive() {
			return isActiveAndEnabled;
		}
	}

	public class EventSystem : UIBehaviour {
		static EventSystem s_Current;

		public static EventSystem current {
			get { return s_Current != null ? s_Current : null; }
			set { s_Current = value; }
		}

		protected virtual void OnEnable() {
			// The latest enabled system wins here and disabling it clears current; Unity keeps the
			// first enabled one and falls back to another.
			s_Current = this;
		}

		protected virtual void OnDisable() {
			if (s_Current == this) {
				s_Current = null;
			}
		}
	}

	public class BaseEventData {
		public EventSystem eventSystem;

		public BaseEventData(EventSystem eventSystem) {
			this.eventSystem = eventSystem;
		}
	}

	public class PointerEventData : BaseEventData {
		public Vector2 position;

		public PointerEventData(EventSystem eventSystem) : base(eventSystem) {
		}
	}

	public struct RaycastResult {
		public GameObject gameObject;
	}

	public abstract class BaseRaycaster : UIBehaviour {
		public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
	}
}
