// Stand-in for UnityEngine.Canvas, UnityEngine.CanvasGroup and UnityEngine.UI GraphicRaycaster, Shadow and Outline (Unity UI).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine {
	public class Canvas : Behaviour {
	}

	public class CanvasGroup : Behaviour {
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}
}

namespace UnityEngine.UI {
	public class GraphicRaycaster : BaseRaycaster {
		// The active Graphics below this object whose screen rect (RectTransform position, pivot and sizeDelta
		// times lossy scale) holds the pointer, topmost (last drawn) first; a CanvasGroup that blocks no raycasts hides its children.
		public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList) {
			Graphic[] graphics = GetComponentsInChildren<Graphic>();
			for (int i = graphics.Length - 1; i >= 0; i--) {
				Graphic g = graphics[i];
				if (!g.IsActive() || !BlocksRaycasts(g.transform)) {
					continue;
				}
				RectTransform rt = g.rectTransform;
				Vector3 pos = rt.position;
				Vector3 scale = rt.lossyScale;
				float w = rt.sizeDelta.x * Mathf.Abs(scale.x);
				float h = rt.sizeDelta.y * Mathf.Abs(scale.y);
				float xMin = pos.x - rt.pivot.x * w;
				float yMin = pos.y - rt.pivot.y * h;
				Vector2 p = eventData.position;
				if (p.x >= xMin && p.x <= xMin + w && p.y >= yMin && p.y <= yMin + h) {
					resultAppendList.Add(new RaycastResult { gameObject = g.gameObject });
				}
			}
		}

		static bool BlocksRaycasts(Transform t) {
			for (; t != null; t = t.parent) {
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group != null && group.enabled && !group.blocksRaycasts) {
					return false;
				}
			}
			return true;
		}
	}

	public class Shadow : UIBehaviour {
	}

	public class Outline : Shadow {
	}
}
