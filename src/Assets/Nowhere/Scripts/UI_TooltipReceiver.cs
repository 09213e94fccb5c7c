using UnityEngine;
using UnityEngine.EventSystems;

//Shows the tooltip panel over this UI object while the pointer is on it
public class UI_TooltipReceiver : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
	public static RectTransform UITooltipObject;
	protected bool isShowing;

	public virtual void OnPointerEnter (PointerEventData eventData) {
		if (UITooltipObject) {
			UITooltipObject.position = transform.position;
			UITooltipObject.gameObject.SetActive(true);
			isShowing = true;
		}
	}

	public virtual void OnPointerExit (PointerEventData eventData) {
		if (UITooltipObject && isShowing) {
			UITooltipObject.gameObject.SetActive(false);
		}
		isShowing = false;
	}

	void OnDisable () {
		OnPointerExit(null);
	}
}
