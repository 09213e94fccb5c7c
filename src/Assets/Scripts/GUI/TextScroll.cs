/*
 * Scrolls this rect upward at speed units per second and loads the Start scene once its local y
 * passes endPosY.
 */
using UnityEngine;

public class TextScroll : MonoBehaviour {
	public float speed;
	public float endPosY;

	RectTransform rect;

	void Start () {
		Global.Init();

		rect = GetComponent<RectTransform>();
	}
	
	void Update () {
		rect.Translate(Vector3.up * Time.deltaTime * speed);
		if(rect.localPosition.y > endPosY) {
			Application.LoadLevel("Start");
		}
	}
}
