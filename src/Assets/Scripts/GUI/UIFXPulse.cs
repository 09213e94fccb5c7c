/*
 * After a random wait of 0 to 2 seconds, scales a UI element back and forth between its starting
 * scale and endScale, forever. Each leg eases out over lerpTime seconds and then swaps the ends.
 * The z scale of endSize is 0.
 */
using UnityEngine;
using System.Collections;

public class UIFXPulse : MonoBehaviour {
	public float endScale;
	public float lerpTime;
	[HideInInspector]
	public Vector3 startSize, endSize;

	RectTransform rectTransform;

	void Start () {
		rectTransform = GetComponent<RectTransform>();
		startSize = GetComponent<RectTransform>().localScale;
		endSize = new Vector3(endScale, endScale, 0);
		StartCoroutine("Delay");
	}

	private IEnumerator Delay() {
		float rand = Random.Range(0f, 2f);
		yield return new WaitForSeconds(rand);
		StartCoroutine("Pulse");
	}
	
	private IEnumerator Pulse() {
		float factor = 1f;
		float elapsedTime = 0;
		while(elapsedTime < lerpTime) {
			float perc = elapsedTime / lerpTime;
			if (factor == 1) {
				// factor is 1, so this eases out quadratically. At perc 0.5 the scale is 75% of
				// the way to endSize.
				perc = 1 - (1 - perc) * (1 - perc);
			} else {
				perc = 1 - Mathf.Pow(1 - perc, 2 * factor);
			}
			rectTransform.localScale = Vector3.Lerp(startSize, endSize, perc);
			elapsedTime += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		rectTransform.localScale = endSize;
		Vector3 temp = startSize;
		startSize = endSize;
		endSize = temp;
		// Restarts itself, so the pulse never stops.
		StartCoroutine("Pulse");
	}
}
