// Stand-in for UnityEngine.EventSystems.ExecuteEvents and the pointer handler interfaces (Unity UI): sends an event to a GameObject's handlers.
using System.Collections.Generic;

namespace UnityEngine.EventSystems {
	public interface IEventSystemHandler {
	}

	public interface IPointerEnterHandler : IEventSystemHandler {
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler : IEventSystemHandler {
		void OnPointerExit(PointerEventData eventData);
	}

	public interface IPointerDownHandler : IEventSystemHandler {
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerClickHandler : IEventSystemHandler {
		void OnPointerClick(PointerEventData eventData);
	}

	public static class ExecuteEvents {
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		/// <summary>
		/// Event data that is not a PointerEventData reaches the handler as null; Unity's handlers
		/// throw an ArgumentException instead, which Execute then logs, so the handler never runs.
		/// </summary>
		static readonly EventFunction<IPointerEnterHandler> s_PointerEnter = (h, d) => h.OnPointerEnter(d as PointerEventData);
		static readonly EventFunction<IPointerExitHandler> s_PointerExit = (h, d) => h.OnPointerExit(d as PointerEventData);
		static readonly EventFunction<IPointerDownHandler> s_PointerDown = (h, d) => h.OnPointerDown(d as PointerEventData);
		static readonly EventFunction<IPointerClickHandler> s_PointerClick = (h, d) => h.OnPointerClick(d as PointerEventData);

		public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get { return s_PointerEnter; } }
		public static EventFunction<IPointerExitHandler> pointerExitHandler { get { return s_PointerExit; } }
		public static EventFunction<IPointerDownHandler> pointerDownHandler { get { return s_PointerDown; } }
		public static EventFunction<IPointerClickHandler> pointerClickHandler { get { return s_PointerClick; } }

		// Calls functor on every component of target that implements T (Behaviours only when active and enabled); true if any handled it.
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler {
			if (target == null) {
				return false;
			}
			List<T> handlers = new List<T>();
			foreach (Component c in target.GetComponents<Component>()) {
				if (!(c is T)) {
					continue;
				}
				Behaviour b = c as Behaviour;
				if (b != null && !b.isActiveAndEnabled) {
					continue;
				}
				handlers.Add((T)(object)c);
			}
			foreach (T h in handlers) {
				try {
					functor(h, eventData);
				} catch (System.Exception e) {
					Engine.Report(e);
				}
			}
			return handlers.Count > 0;
		}
	}
}
