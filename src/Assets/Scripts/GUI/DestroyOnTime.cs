using UnityEngine;
using UnityEngine.UI;

//Damage text popup: sits over the hit target on screen, floats up, fades out and destroys itself after a time
public class DestroyOnTime : MonoBehaviour {
	[HideInInspector]
	public Transform hitTarget;
	private float lifeTime = 1f;
	private float riseSpeed = 40f;
	private float timer;
	private bool hasTarget;
	private Vector3 targetPosition;
	private Text text;

	void Start () {
		text = GetComponent<Text>();
		Destroy(gameObject, lifeTime);
	}

	void LateUpdate () {
		timer += Time.deltaTime;
		//keeps the last known position once the target is gone
		if (hitTarget != null) {
			targetPosition = hitTarget.position;
			hasTarget = true;
		}
		if (hasTarget) {
			Vector2 screenPosition = RectTransformUtility.WorldToScreenPoint(Camera.main, targetPosition);
			transform.position = screenPosition + Vector2.up * riseSpeed * timer;
		}
		if (text != null) {
			text.color = new Color(text.color.r, text.color.g, text.color.b, 1 - timer / lifeTime);
		}
	}
}
