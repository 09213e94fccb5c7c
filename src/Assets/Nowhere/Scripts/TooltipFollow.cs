using UnityEngine;

//Keeps this UI object over its target in the world; hides it when the target is gone
public class TooltipFollow : MonoBehaviour {
	public Transform target;

	void LateUpdate () {
		if (target == null) {
			gameObject.SetActive(false);
			return;
		}
		transform.position = RectTransformUtility.WorldToScreenPoint(Camera.main, target.position);
	}
}
