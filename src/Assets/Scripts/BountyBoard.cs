/*
 * Slides this panel up or down between its resting position and an open position whose height
 * depends on the map's bounty queue count. Delay computes the open position; each toggle plays a
 * sound, eases the panel over one second and swaps the two positions so the next toggle reverses.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BountyBoard : MonoBehaviour {

	private Vector3 startPos, endPos;
	private float lerpTime;
	[HideInInspector]
	public bool isLerping;

	private Shop shop;
	public bool isOpen;

	private RectTransform rectTransform;

	private string[] sfx = { "UI/Panels/BountyBoardIn", "UI/Panels/BountyBoardOut" };

	void Start () {
		lerpTime = 1;

		rectTransform = GetComponent<RectTransform>();
		startPos = rectTransform.localPosition;
		// Stays true until Delay has computed endPos.
		isLerping = true;
		StartCoroutine ("Delay");

		shop = GameObject.Find ("Shop").GetComponent<Shop>();
		isOpen = false;

		AudioManager.Generate (this.gameObject, sfx, true);
	}

	IEnumerator Delay () {
		yield return new WaitForSeconds (0.01f);
		int max = GameObject.Find("Map").GetComponent<MapController>().bountyQueue.Count;
		// Rises 235 units per queued bounty: a count of 2 gives 940 - 2 * 235 = 470; a count of 4
		// gives 940.
		endPos = startPos + Vector3.up * ((940) - (4 - max) * 235);
		isLerping = false;
	}

	void Update () {
	
	}

	public void ToggleBountyBoard () {
		isLerping = true;

		if (isOpen) {
			AudioManager.Play(this.gameObject, "UI/Panels/BountyBoardOut");
		} else { 
			AudioManager.Play(this.gameObject, "UI/Panels/BountyBoardIn");
		}

		StartCoroutine ("ToggleBountyBoardLerp");
		shop.ToggleShopButton ();
	}

	IEnumerator ToggleBountyBoardLerp () {
		float factor = 1.0f; 

		float elapsedTime = 0;
		while (elapsedTime < lerpTime) {
			float perc = elapsedTime / lerpTime;

			// Ease in - ease out lerp
			if (factor == 1) {
				// Ease-out curve: halfway through the time (0.5), the panel is at 0.75 of the
				// distance.
				perc = 1f - (1f - perc) * (1f - perc);
			} else {
				perc = 1 - Mathf.Pow(1 - perc, 2 * factor);
			}

			rectTransform.localPosition = Vector3.Lerp (startPos, endPos, perc);
			elapsedTime += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		} 
		rectTransform.localPosition = endPos;
		// Swapping the positions makes the next call move the panel back.
		Vector3 temp = startPos;
		startPos = endPos;
		endPos = temp;

		isLerping = false;
		isOpen = !isOpen;
	}
}
