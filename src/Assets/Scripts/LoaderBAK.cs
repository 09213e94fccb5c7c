using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoaderBAK : MonoBehaviour {

	public bool shouldFadeIn = false;	// Should the doors start closed and open at the beginning of lerpTime
	public bool shouldFadeOut = false;
	public static bool hasStarted = false;

	[HideInInspector]
	public float lerpTime = 1.2f; 			// Time to complete the lerp
	private float waitTime = 0.3f; 			// Time to wait after the animation has completed or before it starts
	private Vector2 startPosLeft, startPosRight;
	private Vector2 endPosLeft, endPosRight;
	private RectTransform left, right;
	private GameObject block;
	private Image fade;

	private Color startColor;
	private Color endColor;
	[HideInInspector]
	public float lerpTimer;					// How far along the particular lerp is
	private float waitTimer;				// Time the current animation will wait before starting
	private bool isLoadingLevel;			// Should a level be loaded when current lerp ends
	private string nextLevel;				// What level should be loaded
	public bool isBiomeLevel;				// Is this loader being used in a biome level

	private bool beginCameraPan = false;	// Track when the zoom in should occur
	private Camera mainCamera;				// The main camera

	void Awake () {
		
		hasStarted = false;
	}
	
	void Start () {
		
		if (isBiomeLevel) {
			mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
		}
		hasStarted = true;
		
		left = transform.FindChild("Left").GetComponent<RectTransform>();
		right =  transform.FindChild("Right").GetComponent<RectTransform>();
		
		Color tempColor = Color.white;
		tempColor.a = 1;
		left.GetComponent<Image>().color = tempColor;
		right.GetComponent<Image>().color = tempColor;
		
		block = transform.FindChild("Block").gameObject;
		
		fade = transform.FindChild("Fade").GetComponent<Image>();
		
		startPosLeft = left.localPosition;
		startPosRight = right.localPosition;
		
		// The open positions are 1100 units outward on each side.
		endPosLeft = left.localPosition + new Vector3(-1100, 0, 0);
		endPosRight = right.localPosition + new Vector3(1100, 0, 0);
		
		startColor = Color.black;
		startColor.a = 1;
		endColor = Color.black;
		endColor.a = 0;
		
		lerpTimer = lerpTime;
		waitTimer = 0;
		
		isLoadingLevel = false;
		
		CheckIfFadeIn();

		if (!isBiomeLevel) {
			BeginAnim();
		} else {
			// Need to let biome states exist before animation begins
			waitTimer = 3;
		}
	}
	
	/// <summary>
	/// This runs every frame and uses Time.deltaTime.
	/// </summary>
	void Update () {
		AnimUpdate();
	}
		
	void CheckIfFadeIn () {
		if (shouldFadeIn) {
			// When an object is disables, the doors snap to their open position in LateUpdate or something after.
			// By waiting until here, we can be sure their start position is where they are supposed to be
			// and we can just set them to their closed position vs setting an exact position or putting
			// them off screen 
			
			block.SetActive(false);
			
			// The doors start open with their ends swapped, so a later loading run closes them
			// from open. The swap at the end of a run is skipped when only fading in, which keeps
			// this order.
			left.localPosition = endPosLeft;
			right.localPosition = endPosRight;
			Vector3 temp = startPosLeft;
			startPosLeft = endPosLeft;
			endPosLeft = temp;
			temp = startPosRight;
			startPosRight = endPosRight;
			endPosRight = temp;
			
			fade.color = startColor;
		}
	}

	private void AnimUpdate () {
		
		if (waitTimer > 0) {
			waitTimer -= Time.deltaTime;
			return;
		}
		waitTimer = 0;
		
		if (lerpTimer < lerpTime) {
			lerpTimer += Time.deltaTime;
			float perc = lerpTimer / lerpTime;
			bool moveDoors = true;
			
			// Custom ease in - ease out code
			if (isLoadingLevel && !shouldFadeOut) {
				// Custom ease in ease out code
				// Being lazy with ease in - ease out on the close since it rarely needs to be used
				if (perc < 0.3535) {
					perc = Bounce(perc);
				} else if (perc < 0.7408) {
					perc = Bounce(perc - 0.54719f) + 0.7f;
				} else if (perc < 0.9644) {
					perc = Bounce(perc - 0.85260f) + 0.9f;
				} else {
					perc = 1;
				}
				
			} else if (!isLoadingLevel && !shouldFadeIn) {
				float amt = 1;
				if (amt == 1) {
					perc = 1f - (1f - perc) * (1f - perc);
				} else {
					perc = 1 - Mathf.Pow(1 - perc, 2 * amt);
				}
			} else {
				// Fading in, or fading out while loading, moves the fade colour instead of the
				// doors.
				moveDoors = false;
			}

			if (moveDoors) {
				left.localPosition = Vector3.Lerp (startPosLeft, endPosLeft, perc);

				right.localPosition = Vector3.Lerp (startPosRight, endPosRight, perc);
			} else {
				Color newColor = Color.Lerp(startColor, endColor, perc);
				fade.color = newColor;
			}

			if (!beginCameraPan && isBiomeLevel) {
				beginCameraPan = true;
				StartCoroutine("CameraPan");
			}

			// If lerpTimer lands exactly on lerpTime, bumping it past makes the finishing branch
			// run next frame instead of stalling as idle.
			if (lerpTimer == lerpTime) {
				lerpTimer++;
			}
			
		} else if (lerpTimer > lerpTime) {

			block.SetActive(false);
			lerpTimer = lerpTime;
			
			// The door ends are swapped so the doors travel the other way next run, except when
			// only fading in (see CheckIfFadeIn).
			if (!shouldFadeIn || shouldFadeOut){
				Vector3 temp = startPosLeft;
				startPosLeft = endPosLeft;
				endPosLeft = temp;
				temp = startPosRight;
				startPosRight = endPosRight;
				endPosRight = temp;
			}
			
			Color temp2 = startColor;
			startColor = endColor;
			endColor = temp2;
			
			// The first finished run arms the level load for the next run and removes its wait.
			if (isLoadingLevel) {
				Global.whipeSave = false;
				Application.LoadLevel (nextLevel);
			} else { 
				isLoadingLevel = true;
				waitTime = 0.0f;
				fade.gameObject.SetActive(false);
			}
		}
	}
	
	private IEnumerator CameraPan () {
		// These locals hide the fields of the same name, so the pan leaves the door timer
		// untouched.
		float lerpTimer = 0;
		float lerpTime = 4;
		float factor = 1.5f; //1.0f is linear
		mainCamera.orthographicSize = 60f;
		float currentSize = mainCamera.orthographicSize;
		while (lerpTimer < lerpTime) {
			lerpTimer += Time.deltaTime * 1;
			
			float perc = lerpTimer / lerpTime;

			if (factor == 1) {
				perc = 1f - (1f - perc) * (1f - perc);
			} else {
				perc = 1 - Mathf.Pow(1 - perc, 2 * factor);
			}
			
			float targetSize = Mathf.Lerp(currentSize, 7f, perc);
			mainCamera.orthographicSize = targetSize;
			
			yield return 0;
		}
	}

	public void BeginAnim(string level = "")
	{
		// There is no idle check here, so a call during a run restarts the lerp from zero.
		waitTimer = waitTime;
		lerpTimer = 0;
		nextLevel = level;

		// Block buttons being pressed when the animation is happening
		block = transform.FindChild("Block").gameObject;
		block.SetActive (true);

		if (isLoadingLevel && !fade.gameObject.activeSelf) {
			fade.gameObject.SetActive (true);
		}

		GameObject thrusters = GameObject.Find("Thrusters");
		if(thrusters != null) {
			AudioManager.Play (thrusters, "ANM/Ship/Player_Ship");
			AudioManager.SetParamVal(thrusters, "ANM/Ship/Player_Ship", "State", 0);
		}
	}

	float Bounce (float t) {
		return 8 * t * t;
	}
}
