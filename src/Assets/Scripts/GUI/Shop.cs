/*
 * Animates opening and closing a shop panel. Opening first slides the shop and bounty buttons
 * right, then slides the shop panel up and the inventory left while a black overlay darkens.
 * Closing runs the same steps in reverse order. OnClick sets isLerping and starts
 * ToggleSlidedButtons when the shop is closed. That coroutine calls ToggleShop, which resets
 * lerpTimer so that LerpCheck drives the panel slide each frame. When the slide finishes,
 * LerpCheck either starts the button slide back or clears isLerping. Each animation swaps its
 * start and end values when it finishes, so its next run plays in reverse.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Shop : MonoBehaviour {
	public float lerpTime;
	public float lerpTime2;
	[HideInInspector]
	public float lerpTimer;
	Vector3 startPosShop, endPosShop;
	Vector3 startPosInventory, endPosInventory;
	Vector3 startPosShopBtn, endPosShopBtn;
	Vector3 startPosShopBtn2, endPosShopBtn2;
	Vector3 startPosBountyBtn, endPosBountyBtn;
	Color startColorInstructions, endColorInstructions;
	RectTransform inventory;
	Image fade;
	Color startColor;
	Color endColor;

	Inventory inventoryScript;
	public GameObject[] shopArray;

	RectTransform rectTransformShopBtn;
	RectTransform rectTransformBountyBtn;

	[HideInInspector]
	public bool isLerping;

	string[] sfx = new string[] { "UI/Panels/ShopOut", "UI/Panels/ShopIn" };

	void Start () {
		inventory = GameObject.Find("Inventory").GetComponent<RectTransform>();
		inventoryScript = GameObject.Find("MapCanvas").GetComponent<Inventory>();
		fade = transform.parent.FindChild("Fade").GetComponent<Image>();
		fade.gameObject.SetActive(false);

		startColor = Color.black;
		startColor.a = 0;
		endColor = Color.black;
		endColor.a = 0.7f;

		startPosShop = GetComponent<RectTransform>().localPosition;
		endPosShop = startPosShop + Vector3.up * 550;

		startPosInventory = inventory.localPosition;
		endPosInventory = startPosInventory + Vector3.left * 1436;

		rectTransformShopBtn = GameObject.Find("ShopButton").GetComponent<RectTransform>();
		startPosShopBtn = rectTransformShopBtn.localPosition;
		endPosShopBtn = startPosShopBtn + Vector3.down * 75;
		startPosShopBtn2 = rectTransformShopBtn.localPosition;
		endPosShopBtn2 = startPosShopBtn2 + Vector3.right * 272;

		rectTransformBountyBtn = GameObject.Find("BountyButton").GetComponent<RectTransform>();
		startPosBountyBtn = rectTransformBountyBtn.localPosition;
		endPosBountyBtn = startPosBountyBtn + Vector3.right * 272;

		// Starting at lerpTime makes LerpCheck do nothing and lets the first ToggleShop call begin
		// a slide.
		lerpTimer = lerpTime;

		inventoryScript.shopIsOpen = false;

		isLerping = false;

		// startColor has alpha 0 here, so the buy/sell hint starts as transparent black and fades
		// to white.
		startColorInstructions = startColor;
		endColorInstructions = Color.white;

		AudioManager.Generate(gameObject, sfx, true);
	}
	
	void Update () {
		LerpCheck();

		if (Input.GetKeyDown(KeyCode.Tab)) {
		}
	}

	public void OnClick() {
		if(!isLerping) {
			isLerping = true;
			if(!inventoryScript.shopIsOpen) {
				StartCoroutine("ToggleSlidedButtons", true);
			} else {
				ToggleShop();
			}
		}
	}

	private IEnumerator ToggleSlidedButtons(bool isOpening) {
		float factor = 1f;
		float elapsedTime = 0;
		rectTransformBountyBtn.gameObject.GetComponent<Button>().enabled = false;
		while(elapsedTime < lerpTime2) {
			float perc = elapsedTime / lerpTime2;
			// factor is 1, so this branch runs: an ease-out quadratic, where perc 0.5 becomes 1 -
			// 0.25 = 0.75.
			if (factor == 1) {
				perc = 1 - (1 - perc) * (1 - perc);
			} else {
				perc = 1 - Mathf.Pow(1 - perc, 2 * factor);
			}
			rectTransformShopBtn.localPosition = Vector3.Lerp(startPosShopBtn2, endPosShopBtn2, perc);
			rectTransformBountyBtn.localPosition = Vector3.Lerp(startPosBountyBtn, endPosBountyBtn, perc);
			elapsedTime += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		// The loop exits before perc reaches 1, so the buttons are snapped to their exact end
		// positions.
		rectTransformShopBtn.localPosition = endPosShopBtn2;
		rectTransformBountyBtn.localPosition = endPosBountyBtn;
		Vector3 temp = startPosShopBtn2;
		startPosShopBtn2 = endPosShopBtn2;
		endPosShopBtn2 = temp;
		temp = startPosBountyBtn;
		startPosBountyBtn = endPosBountyBtn;
		endPosBountyBtn = temp;
		rectTransformBountyBtn.gameObject.GetComponent<Button>().enabled = true;
		// When opening, the panel slide follows the button slide. When closing, the button slide
		// is the last step, so the sequence ends here.
		if(isOpening) {
			ToggleShop();
		} else {
			isLerping = false;
		}
	}

	void ToggleShop() {
		// Only starts a slide when none is running.
		if(lerpTimer == lerpTime) {
			lerpTimer = 0;
			if(!fade.gameObject.activeSelf) {
				fade.gameObject.SetActive(true);
			}
			if(!inventoryScript.shopIsOpen) {
				AudioManager.Play(gameObject, "UI/Panels/ShopIn");
			} else {
				AudioManager.Play(gameObject, "UI/Panels/ShopOut");
			}
			// shopIsOpen is flipped before the slide, and LerpCheck reads the new value when the
			// slide finishes.
			inventoryScript.shopIsOpen = !inventoryScript.shopIsOpen;
			StartCoroutine("FadeInOutShopInstructions");
		}
	}

	private IEnumerator FadeInOutShopInstructions() {
		float factor = 2;
		float lerpTimerFade = 0;
		float lerpTimeFade = 1f;
		Image icon = GameObject.Find("MouseRightIcon").GetComponent<Image>();
		Text text = GameObject.Find("BuySell").GetComponent<Text>();
		while(lerpTimerFade < lerpTimeFade) {
			float perc = lerpTimerFade / lerpTimeFade;
			// factor is 2, so perc becomes perc^4 (ease-in). At half time the colour has moved
			// 0.0625 of the way.
			if (factor == 1) {
				perc *= perc;
			} else {
				perc = Mathf.Pow(perc, 2 * factor);
			}
			icon.color = Color.Lerp(startColorInstructions, endColorInstructions, perc);
			text.color = Color.Lerp(startColorInstructions, endColorInstructions, perc);
			lerpTimerFade += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		icon.color = endColorInstructions;
		text.color = endColorInstructions;
		// Swapping the colours makes the next call fade the hint back out.
		Color temp = startColorInstructions;
		startColorInstructions = endColorInstructions;
		endColorInstructions = temp;
	}

	void LerpCheck() {
		// A linear slide over lerpTime seconds. It runs only while lerpTimer is below lerpTime.
		if(lerpTimer < lerpTime) {
    		lerpTimer += Time.deltaTime * 1;
    		float perc = lerpTimer / lerpTime;

			// Vector2.Lerp drops z from both ends, so the assigned position has z = 0.
			GetComponent<RectTransform>().localPosition = Vector2.Lerp(startPosShop, endPosShop, perc);
			inventory.localPosition = Vector2.Lerp(startPosInventory, endPosInventory, perc);
			fade.color = Color.Lerp(startColor, endColor, perc);

			if(lerpTimer >= lerpTime) {
				// After closing, the overlay's end colour has alpha 0, so it is hidden. After
				// opening, it stays visible at alpha 0.7.
				if(fade.color.a == 0) {
					fade.gameObject.SetActive(false);
				}
				lerpTimer = lerpTime;
				Vector3 temp = startPosShop;
				startPosShop = endPosShop;
				endPosShop = temp;
				temp = startPosInventory;
				startPosInventory = endPosInventory;
				endPosInventory = temp;
				Color tempColor = startColor;
				startColor = endColor;
				endColor = tempColor;
				// A false value means the shop just closed, so the buttons now slide back and that
				// coroutine clears isLerping.
				if(!inventoryScript.shopIsOpen) {
					StartCoroutine("ToggleSlidedButtons", false);
				} else {
					isLerping = false;
				}
			}
		}
	}

	public void ToggleShopButton() {
		StartCoroutine("ToggleShopButtonLerp");
	}

	/// <summary>
	/// Moves the shop button 75 units down over lerpTime, or back up on the next call. It does not
	/// check or set isLerping.
	/// </summary>
	private IEnumerator ToggleShopButtonLerp() {
		float factor = 1f;
		float elapsedTime = 0;
		while(elapsedTime < lerpTime) {
			float perc = elapsedTime / lerpTime;
			if (factor == 1) {
				perc = 1 - (1 - perc) * (1 - perc);
			} else {
				perc = 1 - Mathf.Pow(1 - perc, 2 * factor);
			}
			rectTransformShopBtn.localPosition = Vector3.Lerp(startPosShopBtn, endPosShopBtn, perc);
			elapsedTime += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		rectTransformShopBtn.localPosition = endPosShopBtn;
		Vector3 temp = startPosShopBtn;
		startPosShopBtn = endPosShopBtn;
		endPosShopBtn = temp;
	}
}
