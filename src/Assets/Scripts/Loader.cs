using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Loader : MonoBehaviour {

	public bool shouldFadeIn = false;	// Should the doors start closed and open at the beginning of fadeTime
	public bool shouldFadeOut = false;
	public static bool hasStarted = false;

	[HideInInspector]
	public float fadeTime; 				// Time to complete the animation
	private float waitTime; 			// Time to wait after the animation has completed or before it starts
	private GameObject block;			// Stops player input from occuring during animation
	private Image fade;					// Controls the alpha of this object

	private Color startColor;
	private Color endColor;
	[HideInInspector]
	public float lerpTimer;				// How far along the particular lerp is
	private float waitTimer;			// Time the current animation will wait before starting
	private bool isLoadingLevel;		// Should a level be loaded when current animation ends
	private string nextLevel;			// What level should be loaded
	public bool isBiomeLevel;			// Is this loader being used in a biome level

	private bool beginCameraPan = false;	// Track when the zoom in should occur
	private Camera mainCamera;				// The main camera

	private Animator anim;

	private string[] sfx = { "UI/Misc/BayDoorsOpen", "UI/Misc/BayDoorsClose" };

	void Awake () {

		hasStarted = false;
		if (Application.loadedLevelName == "Map") {
			AudioManager.Generate (this.gameObject, sfx, false);
		}

	}

	void Start () {
		if(Application.loadedLevelName != "Map")
			AudioManager.Generate (this.gameObject, sfx, true);

		if (isBiomeLevel) {
			mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
		}
		hasStarted = true;

		fadeTime = 1.75f; 
		waitTime = 0.3f;
		
		anim = this.GetComponent<Animator>();
		// The animator stays frozen until the first BeginAnim call sets its speed to 1.
		anim.speed = 0;

		block = transform.FindChild("Block").gameObject;

		fade = transform.FindChild("Fade").GetComponent<Image>();

		startColor = Color.black;
		startColor.a = 1;
		endColor = Color.black;
		endColor.a = 0;

		// lerpTimer equal to fadeTime is the idle state, and BeginAnim only starts a run while it
		// holds.
		lerpTimer = fadeTime;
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

	void FixedUpdate () {
		AnimUpdate();
	}
		
	void CheckIfFadeIn () {

		// The doors are made fully transparent (endColor has alpha 0) while the black fade shows,
		// and ShowDoors turns them white again after fadeTime.
		if (shouldFadeIn) {
			Image[] images = transform.Find("Left").GetComponentsInChildren<Image>();
			foreach (Image image in images) {
				image.color = endColor;
			}

			images = transform.Find("Right").GetComponentsInChildren<Image>();
			foreach(Image image in images) {
				image.color = endColor;
			}

			fade.color = startColor;

			StartCoroutine("ShowDoors");
		}
	}

	IEnumerator ShowDoors () {
		yield return new WaitForSeconds(fadeTime);
		Image[] images = transform.Find("Left").GetComponentsInChildren<Image>();
		for (int i = 0; i < images.Length; i++) {
			images[i].color = Color.white;
		}

		images = transform.Find("Right").GetComponentsInChildren<Image>();
		for (int i = 0; i < images.Length; i++) {
			images[i].color = Color.white;
		}
	}

	private void AnimUpdate () {

		// The countdown uses fixed steps because this runs from FixedUpdate.
		if (waitTimer > 0) {
			waitTimer -= Time.fixedDeltaTime * 1;
			return;
		}
		waitTimer = 0;
	
		if (lerpTimer < fadeTime) {
			lerpTimer += Time.fixedDeltaTime * 1;
			float perc = lerpTimer / fadeTime;

			// Custom ease in - ease out code
			if (isLoadingLevel && !shouldFadeOut) {
	
			} else if (!isLoadingLevel && !shouldFadeIn) {
				float amt = 1;
				if (amt == 1) {
					perc = 1f - (1f - perc) * (1f - perc);
				} else {
					perc = 1 - Mathf.Pow(1 - perc, 2 * amt);
				}
			} else {

				// The fade colour only moves when fading in, or when fading out while loading.
				Color newColor = Color.Lerp(startColor, endColor, perc);
				fade.color = newColor;
			}

			// The camera pan starts once, on the first step after the wait.
			if (!beginCameraPan && isBiomeLevel) {
				beginCameraPan = true;
				StartCoroutine("CameraPan");
			}

			// If lerpTimer lands exactly on fadeTime, neither branch would match and the run would
			// stall as idle. Bumping it past fadeTime makes the finishing branch run on the next
			// step.
			if (lerpTimer == fadeTime) {
				lerpTimer++;
			}

		} else if (lerpTimer > fadeTime) {

			// Putting lerpTimer back to fadeTime returns to idle, so BeginAnim is accepted again.
			block.SetActive(false);
			lerpTimer = fadeTime;

			if (!shouldFadeIn || shouldFadeOut) {
				if(anim.GetBool("canClose")) {
					anim.SetBool("canClose", false);
				}  else if(anim.GetBool("canOpen")) {
					anim.SetBool("canOpen", false);
				}
			}
				
			// The colours are swapped so the next fade runs the other way.
			Color temp = startColor;
			startColor = endColor;
			endColor = temp;

			// The first finished run sets isLoadingLevel, so the next run loads nextLevel when it
			// ends and starts with no wait.
			if (isLoadingLevel) {
				Global.whipeSave = false;
				Application.LoadLevel (nextLevel);
			} else {
				isLoadingLevel = true;
				waitTime = 0.0f;
				fade.gameObject.SetActive (false);
			}
		}
	}

	private IEnumerator CameraPan () {
		float lerpTimerCam = 0;
		float lerpTimeCam = 4;
		float factor = 1.5f; //1.0f is linear
		// The zoom goes from 60 to 7 over 4 s on the curve 1-(1-t)^3. At 2 s that gives 0.875,
		// which is a size of 13.625.
		mainCamera.orthographicSize = 60;
		float currentSize = mainCamera.orthographicSize;
		while (lerpTimerCam < lerpTimeCam) {
			lerpTimerCam += Time.deltaTime * 1;
			
			float perc = lerpTimerCam / lerpTimeCam;

			if (factor == 1) {
				perc = 1f - (1f - perc) * (1f - perc);
			} else {
				perc = 1 - Mathf.Pow(1 - perc, 2 * factor);
			}
			
			float targetSize = Mathf.Lerp(currentSize, 7, perc);
			mainCamera.orthographicSize = targetSize;
			
			yield return 0;
		}
	}

	public void BeginAnim(string level = "")
	{
		if (lerpTimer != fadeTime) {
			return;
		}
		waitTimer = waitTime;
		lerpTimer = 0;
		nextLevel = level;

		// Block buttons being pressed when the animation is happening
		block.SetActive (true);

		// The fade was hidden after the first run and must show again for the load.
		if (isLoadingLevel && !fade.gameObject.activeSelf) {
			fade.gameObject.SetActive (true);
		}

		GameObject thrusters = GameObject.Find("Thrusters");
		if(thrusters != null) {
			AudioManager.Play (thrusters, "ANM/Ship/Player_Ship");
			AudioManager.SetParamVal(thrusters, "ANM/Ship/Player_Ship", "State", 0);
		}

		// Trigger the correct animation
		if (anim.speed == 0) {
			anim.speed = 1;
			if(!shouldFadeIn) {
				AudioManager.Play(this.gameObject, "UI/Misc/BayDoorsOpen");
			}
		} else if (anim.GetCurrentAnimatorStateInfo (0).fullPathHash == Animator.StringToHash ("Base Layer.DoorAnimation")) {
			anim.SetBool ("canClose", false);
			anim.SetBool ("canOpen", true);
			AudioManager.Play(this.gameObject, "UI/Misc/BayDoorsOpen");
		} else if (anim.GetCurrentAnimatorStateInfo (0).fullPathHash == Animator.StringToHash ("Base Layer.DoorOpen")
			&& !shouldFadeOut) {
			anim.SetBool ("canOpen", false);
			anim.SetBool ("canClose", true);
			AudioManager.Play(this.gameObject, "UI/Misc/BayDoorsClose");
		}


	}
}
