/*
 * Runs a boss fight for a large fish enemy built on BasePathFindingAI. Init darkens and freezes
 * the body, and ChangePosition then flags the battle start, which UpdateAI handles once. That
 * chain runs LerpSize into CameraPanOut, CameraPanOut into LerpEyeSize and MovePlayer, and
 * MovePlayer into LayerWeakPoints and AlternateBlinks, while MouthBehavior runs alongside. After
 * that, AttackPlayer arms the flaps, cannons, frost shed or mouth projectiles on whichever side
 * the externally set player flags name, and switches to a second phase below two thirds of max
 * health. The eye coroutines share eyeBall, the eyePosition flags and the breakOtherLerps pulse,
 * which stops whichever eyeball lerp is already running when a new one starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrystalKingFish : BasePathFindingAI {
	
	[Header("King Fish")]
	public float speed = 10f;

	[HideInInspector]
	public bool playerIsInLeftMouth;
	[HideInInspector]
	public bool playerIsInRightMouth;
	[HideInInspector]
	public bool playerIsInBack;
	[HideInInspector]
	public bool playerIsOnRightSide;
	[HideInInspector]
	public bool playerIsOnLeftSide;
	[HideInInspector]
	public bool attackPatternSwitch;
	bool isMouthOpen;
	[Header("Body Parts")]
	public CrystalKingFishFlap[] rightSideFlaps;
	public CrystalKingFishFlap[] leftSideFlaps;
	public CrystalKingFishCannon[] rightSideCannons;
	public CrystalKingFishCannon[] leftSideCannons;
	/// <summary>
	/// Found with GetComponentInChildren in Init and armed or disarmed together with rearSideFlaps.
	/// </summary>
	KingFishFrostShed rearFrostShed;
	public CrystalKingFishFlap[] rearSideFlaps;
	public Collider2D[] mouthCollider;
	public CrystalKingFishMouthProjectiles rightMouthProjectileController;
	public CrystalKingFishMouthProjectiles leftMouthProjectileController;
	public SpriteRenderer eye;
	/// <summary>
	/// Index 0 and index 1 are both shifted in Init, so at least two lids must be assigned.
	/// </summary>
	public SpriteRenderer[] eyeLids;
	public Animator eyeAnimator;
	SpriteRenderer[] spriteRenderersInBody;
	Collider2D[] colliders;
	Vector3 startingScale;
	public Animator mouthAnimator;
	public Animator leftMouthAnimator;
	public GameObject mouth;
	Camera mainCamera;
	Camera blurryCamera;
	public bool bossSecondPhase;
	public bool eyeBallInSocket;
	[HideInInspector]
	public bool rightEyeActivated;
	[HideInInspector]
	public bool leftEyeActivated;
	public GameObject eyeBall;
	/// <summary>
	/// Each array is indexed at 0, 1 and 2 by the eye coroutines, which map to eyePosition1,
	/// eyePosition2 and eyePosition3.
	/// </summary>
	public Transform[] rightEyePositions;
	public Transform[] leftEyePositions;
	/// <summary>
	/// Treated as a one-of-three selector checked in order 1, 2, 3; PullOnEye moves the true flag
	/// from 1 to 2 and from 2 to 3.
	/// </summary>
	public bool eyePosition1 = true;
	public bool eyePosition2;
	public bool eyePosition3;
	bool eyeLockOnPlayer;
	/// <summary>
	/// Used as a short pulse: each lerp coroutine sets it true, waits 0.05s so any other running
	/// lerp sees it and breaks, then sets it false before starting its own loop.
	/// </summary>
	bool breakOtherLerps;
	/// <summary>
	/// True while FireLaserEye holds the beam, from 0.05s after it starts until 3s after its scale
	/// lerp ends; MouthBehavior skips closing the mouth during that time.
	/// </summary>
	bool eyeFiring;
	ParticleSystem[] chargeParticles;
	ParticleSystem[] fireParticles;
	ParticleSystem[] spurtParticles;
	ParticleSystem[] warningParticles;
	ParticleSystem[] bloodBeamParticles;
	public GameObject eyeBallBeam;

	/// <summary>
	/// Paths registered with AudioManager.Generate in Init; Play later uses the same strings for
	/// the attack and death cues.
	/// </summary>
	string[] sfx = {"VO/Enemies/CrystalBiome/KingFish/KingFish_eyeBeam",
		"VO/Enemies/CrystalBiome/KingFish/KingFish_attack",
		"VO/Enemies/CrystalBiome/KingFish/KingFish_death"};

	[Header("Stats")]
	public float damageRequiredToOpenMouth = 5000f;

	List<GameObject> childrenParts = new List<GameObject> ();

	public override void Init () {
		// Detaches from any parent, so later localScale changes act on the fish alone.
		transform.parent = null;
		isKingFish = true;
		eyePosition1 = true;
		eyePosition2 = false;
		eyePosition3 = false;
		miniMapIconOffsetY = -22f;
		eyeLockOnPlayer = true;
		eyePosition1 = true;
		mainCamera = GameObject.Find ("Main Camera").GetComponent<Camera> ();
		blurryCamera = GameObject.Find ("Blurry Camera").GetComponent<Camera> ();
		startingScale = transform.localScale;
		target = GameObject.Find ("MapCentralPoint").transform;

		// Starting tint for the body; LerpSizeAndColor raises its red channel back to 1 once the
		// battle begins.
		Color darkColor = new Color(0.10f, 0.10f, 0.10f, 1f);

		spriteRenderersInBody = GetComponentsInChildren<SpriteRenderer>();
		// Every child renderer except the eye and anything on layer 9 is darkened, pushed 35
		// sorting steps back and moved to layer 12.
		for (int i = 0; i < spriteRenderersInBody.Length; i++) {
			if (spriteRenderersInBody[i] != eye && 
				spriteRenderersInBody[i].gameObject.layer != 9) {
				spriteRenderersInBody[i].color = darkColor;
				spriteRenderersInBody[i].sortingOrder -= 35;
				spriteRenderersInBody[i].gameObject.layer = 12;
			}
		}

		eye.sortingOrder -= 28;
		eyeLids[0].sortingOrder += 8;
		eyeLids[1].sortingOrder += 8;
		eye.gameObject.layer = 12;

		gameObject.name = "Leviathan";

		base.Init ();

		// The eye is unparented here and scaled up 1.5x; LerpEyeSize later reparents it to the
		// mouth and divides this 1.5 back out.
		eye.transform.SetParent (null);
		eye.transform.localScale *= 1.5f;
		eyeAnimator.speed = 2f;
		// A 0.8 scale that LerpSize later divides out before applying its own 1.25 growth.
		transform.localScale *= 0.8f;
		damageRequiredToOpenMouth = maxHealth / 3f;
		rearFrostShed = GetComponentInChildren<KingFishFrostShed> ();
		target = GameObject.Find ("MapCentralPoint").transform;
		// Freezes the body animation until CameraPanOut raises the speed.
		animator.speed = 0f;
		colliders = GetComponentsInChildren<Collider2D> ();

		// All child colliders start disabled; CameraPanOut re-enables them after the zoom-out and
		// assigns layers by trigger state.
		for (int i = 0; i < colliders.Length; i++) {
			if (colliders [i].isTrigger) {
			} else if (!colliders [i].isTrigger) {
			}
			colliders [i].enabled = false;
		}

		miniMapIcon.gameObject.layer = 9;
		miniMapIcon.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);

		// Each lookup needs a scene object with that exact name; BloodBeamParticles plays these
		// groups in a timed sequence.
		chargeParticles = GameObject.Find ("LaserCharge").GetComponentsInChildren<ParticleSystem> ();
		fireParticles = GameObject.Find ("LaserFire").GetComponentsInChildren<ParticleSystem> ();
		spurtParticles = GameObject.Find ("LaserSpurt").GetComponentsInChildren<ParticleSystem> ();
		warningParticles = GameObject.Find ("LaserWarning").GetComponentsInChildren<ParticleSystem> ();
		bloodBeamParticles = GameObject.Find ("BloodBeam").GetComponentsInChildren<ParticleSystem> ();
		// Only the root collider comes back on at once, after the loop above has turned off every
		// child collider.
		GetComponent<Collider2D> ().enabled = true;

		// Started by name, so StopCoroutine with the same string could stop it.
		StartCoroutine ("ChangePosition");

		AudioManager.Generate (gameObject, sfx, true);
	}

	/// <summary>
	/// Waits one second, moves the fish to a fixed spot, then raises bossBeginBattle for UpdateAI
	/// to consume exactly once.
	/// </summary>
	IEnumerator ChangePosition()
	{
		yield return new WaitForSeconds (1f);
		transform.position = new Vector3 (42f, 70f, 0f);
		bossBeginBattle = true;
		yield return 0;
	}

	/// <summary>
	/// Zooms the orthographic camera out from 7 to 24 over 5s and back to 7 over 3s, with the
	/// player held still during the zoom-out. It ends by enabling attacks.
	/// </summary>
	IEnumerator CameraPanOut() 
	{
		AudioManager.Play (gameObject, "VO/Enemies/CrystalBiome/KingFish/KingFish_attack");

		playerController.canMove = false;
		CameraFX cameraFX = mainCamera.GetComponent<CameraFX>();
		float lerpTimer = 0;
		float lerpTime = 5f;
		float factor = 1f;
		float currentSize = 7f;

		cameraFX.Shake(6f, 0.15f);

		StartCoroutine (LerpEyeSize ());
		StartCoroutine (MovePlayer ());

		animator.speed = 0.2f;

		// Quadratic ease-out: t = 0.5 gives x = 1 - 0.25 = 0.75, so the size is 7 + 0.75 * 17 =
		// 19.75. Because factor stays 1, the Pow branch never runs.
		while (lerpTimer < lerpTime) {
			lerpTimer += Time.deltaTime * 1f;
			float x = lerpTimer / lerpTime;
			if(factor == 1f)
			{
				x = 1f - (1f - x) * (1f - x);
			}
			else
			{
				x = 1f - Mathf.Pow(1f - x, 2f * factor);
			}

			float targetSize = LerpUnclamped (currentSize, 24f, x);
			mainCamera.orthographicSize = targetSize;

			yield return 0;
		}

		// Colliders are switched on only after the zoom-out: triggers go to layer 11 and solid
		// colliders go to layer 24.
		for (int i = 0; i < colliders.Length; i++) {
			if (colliders [i].isTrigger) {
				colliders [i].gameObject.layer = 11;
			} else if (!colliders [i].isTrigger) {
				colliders [i].gameObject.layer = 24;
			}
			colliders [i].enabled = true;
		}

		lerpTimer = 0;
		lerpTime = 3f;
		currentSize = 24f;

		while (lerpTimer < lerpTime) {
			lerpTimer += Time.deltaTime * 1f;
			float x = lerpTimer / lerpTime;
			if(factor == 1f)
			{
				x = 1f - (1f - x) * (1f - x);
			}
			else
			{
				x = 1f - Mathf.Pow(1f - x, 2f * factor);
			}

			float targetSize = LerpUnclamped (currentSize, 7f, x);
			mainCamera.orthographicSize = targetSize;

			// Gives control back within the first second of the zoom-in; LerpSize had set canMove
			// false before this coroutine started.
			if (lerpTimer < 1f && playerController.canMove == false) {
				playerController.canMove = true;
			}

			yield return 0;
		}

		// From here UpdateAI calls AttackPlayer every frame.
		isAttacking = true;
		isCirclingTarget = true;
		playerController.canMove = true;
		animator.speed = 1f;

	}

	/// <summary>
	/// Boosts the player toward a child point on the fish for 5s, swaps battle music for boss
	/// music, then sets up particle sorting and starts the weak-point and blink coroutines.
	/// </summary>
	IEnumerator MovePlayer() {

		float lerpTimer = 0;
		float lerpTime = 5f;

		// The child path must exist under this transform, or targetTransform is null and the next
		// lines throw.
		Transform targetTransform = transform.Find ("CrystalKingFish1/PlayerPushToThisPoint");

		playerController.isBoosting = true;

		Vector2 pushDirection = targetTransform.position - player.position;
		pushDirection = RotateVector(pushDirection, 0.01f);

		Vector3 euler = player.transform.eulerAngles;
		// Atan2 gives the angle from the x axis, and subtracting 90 degrees turns the player's up
		// axis toward pushDirection.
		euler.z = Mathf.Atan2(pushDirection.y, pushDirection.x) * Mathf.Rad2Deg - 90f;
		player.transform.eulerAngles = euler;

		playerController.thrusters.SetThrusterMode(ThrusterMode.BoostHigh);

		battleMusicBox.SetActive (false);
		bossMusicBox.SetActive (true);
		bossMusicBox.GetComponent<AudioSource> ().Play ();
	
		yield return new WaitForSeconds (0.5f);

		while (lerpTimer < lerpTime) {
			lerpTimer += Time.deltaTime * 1f;
			float x = lerpTimer / lerpTime;


			// Each frame covers deltaTime * 0.4 of the remaining gap, so at 60 fps about 0.67
			// percent. The motion slows as it nears the point and never quite reaches it.
			float targetPositionX = LerpUnclamped (player.position.x, targetTransform.position.x, Time.deltaTime * 0.4f);
			float targetPositionY = LerpUnclamped (player.position.y, targetTransform.position.y, Time.deltaTime * 0.4f);
			player.position = new Vector3(targetPositionX, targetPositionY, 0f);

			yield return 0;
		}

		playerController.thrusters.SetThrusterMode (ThrusterMode.None);
		playerController.isBoosting = false;
		playerController.currentMaxSpeed = playerController.maxSpeed;
		ParticleSystem[] particlesInKingFish = GetComponentsInChildren<ParticleSystem> ();

		for (int i = 0; i < particlesInKingFish.Length; i++) {
			// The four laser effect groups are skipped so their own layers and sorting stay
			// untouched.
			if(particlesInKingFish[i].transform.parent.name == "LaserCharge"
				|| particlesInKingFish[i].transform.parent.name == "LaserWarning"
				|| particlesInKingFish[i].transform.parent.name == "LaserSpurt"
				|| particlesInKingFish[i].transform.parent.name == "LaserFire")
			{
				continue;
			}
			particlesInKingFish [i].gameObject.layer = 5;
			particlesInKingFish [i].gameObject.AddComponent<AdjustParticleSystemLayer>();
			// Sorts each particle one step behind the SpriteRenderer on its grandparent, so each
			// such particle needs a parent and a grandparent with a SpriteRenderer.
			particlesInKingFish [i].gameObject.GetComponent<AdjustParticleSystemLayer> ().particleSystemLayer 
			= particlesInKingFish [i].transform.parent.parent.GetComponent<SpriteRenderer>().sortingOrder - 1;
		}

		StartCoroutine (LayerWeakPoints ());
		StartCoroutine (AlternateBlinks ());
		isLookingAtHeading = true;

	}

	/// <summary>
	/// Brightens one renderer from its dark start to white over 16s. Halfway through, it moves that
	/// renderer, the eye and both lids to layer 0.
	/// </summary>
	IEnumerator LerpSizeAndColor(SpriteRenderer spriteColor) {
		float startColor = spriteColor.color.r;
		float lerpTimer = 0f;
		float lerpTime = 16f;
		bool hasLerped = false;

		yield return new WaitForSeconds (1f);

		while (lerpTimer < lerpTime) {
			lerpTimer += Time.deltaTime * 1f;
			float perc = lerpTimer / lerpTime;
			float x = lerpTimer / lerpTime;
			// x is used as the maximum step rather than a blend factor: from 0.1 the colour
			// reaches 1 once x >= 0.9, which is 14.4s into the 16s.
			float targetColor = Mathf.MoveTowards(startColor, 1f, x);
			if(lerpTimer > lerpTime / 2 && hasLerped == false)
			{
				hasLerped = true;
				spriteColor.gameObject.layer = 0;
				eye.gameObject.layer = 0;
				eyeLids[0].gameObject.layer = 0;
				eyeLids[1].gameObject.layer = 0;
			}
			// This three-argument Color constructor sets alpha to 1.
			spriteColor.color = new Color(targetColor, targetColor, targetColor);
			yield return 0;
		}

		yield return 0;
	}

	/// <summary>
	/// Moves weak points, flaps and cannons to layer 11, one object per frame, in a fixed order of
	/// parts.
	/// </summary>
	IEnumerator LayerWeakPoints () {
		WeakPoint[] weakPointsInChildren = GetComponentsInChildren<WeakPoint> ();

		for (int i = 0; i < weakPointsInChildren.Length; i++) {
			weakPointsInChildren [i].gameObject.layer = 11;
			yield return 0;
		}

		for (int i = 0; i < rightSideFlaps.Length; i++) {
			rightSideFlaps [i].gameObject.layer = 11;
			yield return 0;
		}

		for (int i = 0; i < leftSideFlaps.Length; i++) {
			leftSideFlaps [i].gameObject.layer = 11;
			yield return 0;
		}

		for (int i = 0; i < rightSideCannons.Length; i++) {
			rightSideCannons [i].gameObject.layer = 11;
			yield return 0;
		}

		for (int i = 0; i < leftSideCannons.Length; i++) {
			leftSideCannons [i].gameObject.layer = 11;
			yield return 0;
		}

		for (int i = 0; i < rearSideFlaps.Length; i++) {
			rearSideFlaps [i].gameObject.layer = 11;
			yield return 0;
		}

	}

	/// <summary>
	/// Grows the fish to 1.25x its pre-Init scale over 16s and starts CameraPanOut 1.5s in.
	/// </summary>
	IEnumerator LerpSize () {
		float startSize = transform.localScale.x;
		// Removes the 0.8 from Init before applying 1.25: a pre-Init scale of 1 gives a start of
		// 0.8 and a target of 1.25.
		float targetTransformSize = transform.localScale.x / 0.8f;
		targetTransformSize *= 1.25f;
		float lerpTimer = 0f;
		float lerpTime = 16f;

		yield return new WaitForSeconds (0.5f);

		playerController.canMove = false;

		yield return new WaitForSeconds (1f);
		StartCoroutine("CameraPanOut");

		while (lerpTimer < lerpTime) {
			lerpTimer += Time.deltaTime * 1f;
			float perc = lerpTimer / lerpTime;
			float x = lerpTimer / lerpTime;
			// MoveTowards with x as the step limit: from 0.8 toward 1.25, x = 0.2 gives 1.0, and
			// the target is reached once x >= 0.45, about 7.2s in.
			float newSize = Mathf.MoveTowards (startSize, targetTransformSize, x);
			transform.localScale = new Vector3 (newSize, newSize, 1f);
			yield return 0;
		}
	}

	/// <summary>
	/// Reparents the eye to the mouth, then over 7s moves it to local (0, 8.74) and shrinks it to
	/// 0.8x its pre-Init scale.
	/// </summary>
	IEnumerator LerpEyeSize () {
		eye.transform.SetParent (mouth.transform);

		float startSize = eye.transform.localScale.x;
		// Dividing by 1.5 undoes the enlargement from Init: a base of 1 gives a start of 1.5 and a
		// target of 0.8.
		float targetTransformSize = eye.transform.localScale.x / 1.5f;
		targetTransformSize *= 0.8f;
		float lerpTimer = 0f;
		float lerpTime = 7f;
		float eyePositionX = eye.transform.localPosition.x;
		float eyePositionY = eye.transform.localPosition.y;
		float eyeTargetPositionX = 0f;
		float eyeTargetPositionY = 8.74f;
	
		while (lerpTimer < lerpTime) {
			lerpTimer += Time.deltaTime * 1f;
			float perc = lerpTimer / lerpTime;
			float x = lerpTimer / lerpTime;
			float newSize = Mathf.MoveTowards (startSize, targetTransformSize, x);
			float newXPosition = Mathf.MoveTowards (eyePositionX, eyeTargetPositionX, x);
			float newYPosition = Mathf.MoveTowards (eyePositionY, eyeTargetPositionY, x);

			eye.transform.localScale = new Vector3 (newSize, newSize, 1f);
			eye.transform.localPosition = new Vector3 (newXPosition, newYPosition, 1f);

			yield return 0;
		}
	}

	/// <summary>
	/// Opens the eye, holds it for 3 to 15 random seconds, then closes it for 0.5s, for as long as
	/// the eyeball is in its socket. Otherwise it waits 0.1s and restarts itself by name, so
	/// blinking resumes when the flag returns.
	/// </summary>
	IEnumerator AlternateBlinks() {
		while (eyeBallInSocket == true) {
			eyeAnimator.SetBool ("EyeOpen", true);
			eyeAnimator.SetBool ("EyeClose", false);
			yield return new WaitForSeconds (Random.Range(3f, 15f));
			eyeAnimator.SetBool ("EyeClose", true);
			yield return new WaitForSeconds (0.5f);
		}

		yield return new WaitForSeconds (0.1f);
		StartCoroutine ("AlternateBlinks");
	}

	/// <summary>
	/// Phase one picks a random retract or expand pose every 3 to 6s on the mouth nearest the
	/// player. Phase two cycles idle, close and retract on whichever mouth the player is inside.
	/// </summary>
	IEnumerator MouthBehavior() {
		while (bossSecondPhase == false) {
			yield return new WaitForSeconds (Random.Range(3f, 6f));
			// The int overload returns 0 to 9, so value < 5 is an even split between retract and
			// expand.
			float value = Random.Range (0, 10);
			if (value < 5) {
				if (playerIsOnLeftSide == false) {
					mouthAnimator.SetBool ("MouthCloseRetract", true);
					mouthAnimator.SetBool ("MouthCloseExpand", false);
				} else {
					leftMouthAnimator.SetBool ("MouthCloseRetract", true);
					leftMouthAnimator.SetBool ("MouthCloseExpand", false);
				}
			} else {
				if (playerIsOnLeftSide == false) {
					mouthAnimator.SetBool ("MouthCloseRetract", false);
					mouthAnimator.SetBool ("MouthCloseExpand", true);
				} else {
					leftMouthAnimator.SetBool ("MouthCloseRetract", false);
					leftMouthAnimator.SetBool ("MouthCloseExpand", true);
				}
			}
		}

		// The phase one loop ends only on its next check after bossSecondPhase turns true, so the
		// switch can lag by up to 6s.
		while (bossSecondPhase == true) {
			if (playerIsInRightMouth == true) {
				mouthAnimator.SetBool ("MouthOpenIdle", true);
				mouthAnimator.SetBool ("MouthOpenRetract", false);
				mouthAnimator.SetBool ("MouthOpenClose", false);

				// Each wait is skipped once the player leaves that mouth, so the animator states
				// still change but without the delays.
				if (playerIsInRightMouth == true) {
					yield return new WaitForSeconds (Random.Range (5f, 15f));
				}

				// Leaves the mouth open while the eye laser is firing.
				if (eyeFiring == false) {
					mouthAnimator.SetBool ("MouthOpenClose", true);
					mouthAnimator.SetBool ("MouthOpenRetract", false);
					mouthAnimator.SetBool ("MouthOpenIdle", false);
				}

				if (playerIsInRightMouth == true) {
					yield return new WaitForSeconds (8f);
				}

				mouthAnimator.SetBool ("MouthOpenClose", false);
				mouthAnimator.SetBool ("MouthOpenRetract", true);
				mouthAnimator.SetBool ("MouthOpenIdle", false);

				if (playerIsInRightMouth == true) {
					yield return new WaitForSeconds (2f);
				}

			} else if (playerIsInLeftMouth == true) {
				leftMouthAnimator.SetBool ("MouthOpenIdle", true);
				leftMouthAnimator.SetBool ("MouthOpenRetract", false);
				leftMouthAnimator.SetBool ("MouthOpenClose", false);

				if (playerIsInLeftMouth == true) {
					yield return new WaitForSeconds (Random.Range (5f, 15f));
				}

				if (eyeFiring == false) {
					leftMouthAnimator.SetBool ("MouthOpenClose", true);
					leftMouthAnimator.SetBool ("MouthOpenRetract", false);
					leftMouthAnimator.SetBool ("MouthOpenIdle", false);
				}

				if (playerIsInLeftMouth == true) {
					yield return new WaitForSeconds (8f);
				}

				leftMouthAnimator.SetBool ("MouthOpenClose", false);
				leftMouthAnimator.SetBool ("MouthOpenRetract", true);
				leftMouthAnimator.SetBool ("MouthOpenIdle", false);

				if (playerIsInLeftMouth == true) {
					yield return new WaitForSeconds (2f);
				}
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Started by string so PullOnEye can stop it by the same name.
	/// </summary>
	public void ActivateRightEye () {
		StartCoroutine ("RightEyeBehavior");
	}

	public void ActivateLeftEye () {
		StartCoroutine ("LeftEyeBehavior");
	}

	/// <summary>
	/// Loops while rightEyeActivated: closes the socket eye, springs the eyeball to the current
	/// eyePosition, fires the laser, returns the eyeball, then runs the right mouth projectiles for
	/// 8 to 16s. Each exit point returns the eyeball.
	/// </summary>
	IEnumerator RightEyeBehavior () {
		while (rightEyeActivated == true) {
			rightMouthProjectileController.isFiring = false;
			eyeBall.transform.localScale = new Vector3 (1f, 1f, 1f);
			eyeBallInSocket = false;
			eyeAnimator.SetBool("EyeOpen", false);
			eyeAnimator.SetBool("EyeClose", true);
			yield return new WaitForSeconds (1f);
			// Hides the socket eye sprite with alpha 0 while the separate eyeball is out;
			// ReturnEyeBall restores alpha to 1.
			eye.color = new Color (1f, 1f, 1f, 0f);
			eyeBallInSocket = true;
			float startPositionX = eyeBall.transform.localPosition.x;
			float startPositionY = eyeBall.transform.localPosition.y;
			float targetX = 0;
			float targetY = 0;
			float extraWaitTimer = 0;

			if (eyePosition1 == true) {
				targetX = rightEyePositions [0].localPosition.x;
				targetY = rightEyePositions [0].localPosition.y;
			} else if (eyePosition2 == true) {
				targetX = rightEyePositions [1].localPosition.x;
				targetY = rightEyePositions [1].localPosition.y;
				// Deeper positions get a longer lerp: 7s for position 1, 8s for position 2 and 9s
				// for position 3.
				extraWaitTimer = 1f;
			} else if (eyePosition3 == true) {
				targetX = rightEyePositions [2].localPosition.x;
				targetY = rightEyePositions [2].localPosition.y;
				extraWaitTimer = 2f;
			}

			float lerpTimer = 0f;
			float lerpTime = 7f + extraWaitTimer;
			float factor = 0.4f;
			breakOtherLerps = true;
			yield return new WaitForSeconds (0.05f);
			breakOtherLerps = false;

			while (lerpTimer < lerpTime) {

				if (rightEyeActivated == false || breakOtherLerps == true) {
					break;
				}

				lerpTimer += Time.deltaTime * 1f;
				float perc = lerpTimer / lerpTime;
				float x = lerpTimer / lerpTime;

				// Elastic ease-out: t = 0 gives sin(-pi/2) * 1 + 1 = 0, and t = 1 gives about 1
				// plus a tiny residue. Between those it overshoots past 1, which is why
				// LerpUnclamped is used.
				perc = Mathf.Pow (2, -10 * perc) * Mathf.Sin ((perc - factor / 4) * (2 * Mathf.PI) / factor) + 1;

				float targetPositionX = LerpUnclamped (startPositionX, targetX, perc);
				float targetPositionY = LerpUnclamped (startPositionY, targetY, perc);

				eyeBall.transform.localPosition = new Vector2 (targetPositionX, targetPositionY);

				yield return 0;
			}
			eyeLockOnPlayer = true;
			yield return new WaitForSeconds (2f);
			if (rightEyeActivated == false) {
				StartCoroutine (ReturnEyeBall ());
				yield break;
			}
			StartCoroutine (FireLaserEye ());
			yield return new WaitForSeconds (8f);
			StartCoroutine (ReturnEyeBall ());
			yield return new WaitForSeconds (2f);
			if (rightEyeActivated == false) {
				StartCoroutine (ReturnEyeBall ());
				yield break;
			}
			rightMouthProjectileController.enabled = true;
			rightMouthProjectileController.isFiring = true;
			yield return new WaitForSeconds (Random.Range(8f, 16f));
			if (rightEyeActivated == false) {
				StartCoroutine (ReturnEyeBall ());
				yield break;
			}
			rightMouthProjectileController.isFiring = false;
		}
	}

	/// <summary>
	/// Runs the laser effects on a fixed timeline: charge at 0s, warning at 1.65s, spurt at 3.5s,
	/// fire plus the damaging collider at 3.75s, and blood beam emission off at 6.75s.
	/// </summary>
	IEnumerator BloodBeamParticles () {
		for (int i = 0; i < chargeParticles.Length; i++) {
			chargeParticles [i].enableEmission = true;
			chargeParticles [i].Play ();
		}
		yield return new WaitForSeconds (1.65f);
		for (int i = 0; i < warningParticles.Length; i++) {
			warningParticles [i].enableEmission = true;
			warningParticles [i].Play ();
		}
		yield return new WaitForSeconds (1.85f);
		for (int i = 0; i < spurtParticles.Length; i++) {
			spurtParticles [i].enableEmission = true;
			spurtParticles [i].Play ();
		}
		yield return new WaitForSeconds (0.25f);
		StartCoroutine (FireCollider ());
		for (int i = 0; i < fireParticles.Length; i++) {
			fireParticles [i].enableEmission = true;
			fireParticles [i].Play ();
		}

		yield return new WaitForSeconds (3f);
		for (int i = 0; i < bloodBeamParticles.Length; i++) {
			bloodBeamParticles [i].enableEmission = false;
		}
	}

	/// <summary>
	/// Grows the beam until its x scale passes 90 percent of beamEndSize.x, holds it for 2.5s, then
	/// resets the scale to 1 and disables the collider.
	/// </summary>
	IEnumerator FireCollider () {
		eyeBallBeam.GetComponent<Collider2D> ().enabled = true;

		while (eyeBallBeam.transform.localScale.x <= beamEndSize.x * 0.9f) {
			eyeBallBeam.transform.localScale = Vector2.MoveTowards( eyeBallBeam.transform.localScale, beamEndSize, beamMoveSpeed * Time.deltaTime);
			yield return 0;
		}

		yield return new WaitForSeconds (2.5f);
		eyeBallBeam.transform.localScale = new Vector2 (1f, 1f);
		eyeBallBeam.GetComponent<Collider2D> ().enabled = false;
	}

	/// <summary>
	/// Sends the break pulse to any moving eyeball lerp, starts the particle timeline, forces the
	/// right mouth to retract, and swells the eyeball for 6s with a back ease.
	/// </summary>
	IEnumerator FireLaserEye () {
		eyeLockOnPlayer = false;

		float tension = 35f;
		float lerpTimer = 0f;
		float lerpTime = 6f;
		breakOtherLerps = true;
		StartCoroutine ("BloodBeamParticles");

		mouthAnimator.SetBool ("MouthOpenIdle", false);
		mouthAnimator.SetBool ("MouthOpenRetract", true);
		mouthAnimator.SetBool ("MouthOpenClose", false);

		yield return new WaitForSeconds (0.05f);
		breakOtherLerps = false;
		eyeFiring = true;

		while (lerpTimer < lerpTime) {
			
			if (breakOtherLerps == true) {
				break;
			}

			lerpTimer += Time.deltaTime * 1f;
			float x = lerpTimer / lerpTime;
			x -= 1f;

			// Back ease with tension 35: t = 0 gives 1 * (-36 + 35) + 1 = 0, t = 1 gives 1, and t
			// = 0.9 gives 0.01 * 31.4 + 1 = 1.314, so the scale is 1.0657.
			x = x * x * ((tension + 1) * x + tension) + 1f;
			float targetScale = LerpUnclamped (1f, 1.05f, x);

			eyeBall.transform.localScale = new Vector2 (targetScale, targetScale);

			yield return 0;
		}

		yield return new WaitForSeconds (3f);
		eyeFiring = false;
		eyeLockOnPlayer = true;
	}

	/// <summary>
	/// Closes the eye and drops any harpoon after 1.5s. It then springs the eyeball back to the
	/// socket eye's local position over 8s, restores the socket sprite and resets the eyeball
	/// scale.
	/// </summary>
	IEnumerator ReturnEyeBall () {
		eyeLockOnPlayer = false;

		eyeBallInSocket = false;
		eyeAnimator.SetBool("EyeOpen", false);
		eyeAnimator.SetBool("EyeClose", true);

		yield return new WaitForSeconds (1.5f);

		if (playerController.isHarpooning == true) {
			// Drops the harpoon before the eyeball moves back.
			player.GetComponent<SpearManager> ().DropHarpoon ();
		}
		eyeBallInSocket = true;

		float targetX = eye.transform.localPosition.x;
		float targetY = eye.transform.localPosition.y;
		eye.color = new Color (1f, 1f, 1f, 1f);
		float startPositionX = eyeBall.transform.localPosition.x;
		float startPositionY = eyeBall.transform.localPosition.y;
		float lerpTimer = 0f;
		float lerpTime = 8f;
		float factor = 0.4f;
		breakOtherLerps = true;
		yield return new WaitForSeconds (0.05f);
		breakOtherLerps = false;
		while (lerpTimer < lerpTime) {
			lerpTimer += Time.deltaTime * 1f;
			float perc = lerpTimer / lerpTime;
			float x = lerpTimer / lerpTime;

			perc = Mathf.Pow (2, -10 * perc) * Mathf.Sin ((perc - factor / 4) * (2 * Mathf.PI) / factor) + 1;

			float targetPositionX = LerpUnclamped (startPositionX, targetX, perc);
			float targetPositionY = LerpUnclamped (startPositionY, targetY, perc);
			eyeBall.transform.localPosition = new Vector2 (targetPositionX, targetPositionY);

			yield return 0;
		}
		// Clears any scale left by FireLaserEye.
		eyeBall.transform.localScale = new Vector2 (1f, 1f);
	}

	/// <summary>
	/// Left-side twin of RightEyeBehavior. Here the laser fires without the activation check that
	/// comes before it on the right side, and the returns after the projectile waits simply stop
	/// the loop.
	/// </summary>
	IEnumerator LeftEyeBehavior () {
		while (leftEyeActivated == true) {
			leftMouthProjectileController.isFiring = false;
			eyeBallInSocket = false;
			eyeAnimator.SetBool("EyeOpen", false);
			eyeAnimator.SetBool("EyeClose", true);
			yield return new WaitForSeconds (1f);
			eye.color = new Color (1f, 1f, 1f, 0f);
			eyeBallInSocket = true;
			float startPositionX = eyeBall.transform.localPosition.x;
			float startPositionY = eyeBall.transform.localPosition.y;
			float targetX = 0;
			float targetY = 0;
			float extraWaitTimer = 0;

			if (eyePosition1 == true) {
				targetX = leftEyePositions [0].localPosition.x;
				targetY = leftEyePositions [0].localPosition.y;
			} else if (eyePosition2 == true) {
				extraWaitTimer = 1f;
				targetX = leftEyePositions [1].localPosition.x;
				targetY = leftEyePositions [1].localPosition.y;
			} else if (eyePosition3 == true) {
				extraWaitTimer = 2f;
				targetX = leftEyePositions[2].localPosition.x;
				targetY = leftEyePositions[2].localPosition.y;

			}

			float lerpTimer = 0f;
			float lerpTime = 7f + extraWaitTimer;
			float factor = 0.4f;
			breakOtherLerps = true;
			yield return new WaitForSeconds (0.05f);
			breakOtherLerps = false;

			while (lerpTimer < lerpTime) {

				if (leftEyeActivated == false || breakOtherLerps == true) {
					break;
				}

				lerpTimer += Time.deltaTime * 1f;
				float perc = lerpTimer / lerpTime;
				float x = lerpTimer / lerpTime;

				perc = Mathf.Pow (2, -10 * perc) * Mathf.Sin ((perc - factor / 4) * (2 * Mathf.PI) / factor) + 1;

				float targetPositionX = LerpUnclamped (startPositionX, targetX, perc);
				float targetPositionY = LerpUnclamped (startPositionY, targetY, perc);

				eyeBall.transform.localPosition = new Vector2 (targetPositionX, targetPositionY);

				yield return 0;
			}
			eyeLockOnPlayer = true;
			yield return new WaitForSeconds (2f);
			StartCoroutine (FireLaserEye ());
			yield return new WaitForSeconds (8f);
			if (leftEyeActivated == false) {
				StartCoroutine (ReturnEyeBall ());
				yield break;
			}
			StartCoroutine (ReturnEyeBall ());
			yield return new WaitForSeconds (2f);
			if (leftEyeActivated == false) {
				yield break;
			}

			leftMouthProjectileController.enabled = true;
			leftMouthProjectileController.isFiring = true;
			yield return new WaitForSeconds (Random.Range(8f, 16f));
			if (leftEyeActivated == false) {
				yield break;
			}
			leftMouthProjectileController.isFiring = false;
		}
	}

	public void PullOnEyeActivate() {
		StartCoroutine (PullOnEye ());
	}

	/// <summary>
	/// Stops both eye loops, then moves the eyeball one position deeper on the side the player is
	/// on, using a 6s elastic with factor 0.3. After 1s it ends both activations and starts
	/// ReturnEyeBall.
	/// </summary>
	IEnumerator PullOnEye () {
		StopCoroutine ("RightEyeBehavior");
		StopCoroutine ("LeftEyeBehavior");
		StopCoroutine (FireLaserEye ());
		if (playerIsInRightMouth == true || playerIsOnRightSide == true) {
			float startPositionX = eyeBall.transform.localPosition.x;
			float startPositionY = eyeBall.transform.localPosition.y;
			float targetX = 0;
			float targetY = 0;

			// Advances position 1 to 2 or 2 to 3; with neither flag set, the target stays at local
			// (0, 0).
			if (eyePosition1 == true) {
				eyePosition2 = true;
				eyePosition1 = false;
				targetX = rightEyePositions [1].localPosition.x;
				targetY = rightEyePositions [1].localPosition.y;
			} else if (eyePosition2 == true) {
				eyePosition3 = true;
				eyePosition2 = false;
				targetX = rightEyePositions [2].localPosition.x;
				targetY = rightEyePositions [2].localPosition.y;
			}

			float lerpTimer = 0f;
			float lerpTime = 6f;
			float factor = 0.3f;
			breakOtherLerps = true;
			yield return new WaitForSeconds (0.05f);
			breakOtherLerps = false;

			while (lerpTimer < lerpTime) {

				if (breakOtherLerps == true) {
					break;
				}

				lerpTimer += Time.deltaTime * 1f;
				float perc = lerpTimer / lerpTime;

				perc = Mathf.Pow (2, -10 * perc) * Mathf.Sin ((perc - factor / 4) * (2 * Mathf.PI) / factor) + 1;

				float targetPositionX = LerpUnclamped (startPositionX, targetX, perc);
				float targetPositionY = LerpUnclamped (startPositionY, targetY, perc);

				eyeBall.transform.localPosition = new Vector2 (targetPositionX, targetPositionY);

				yield return 0;
			}

		} else if (playerIsInLeftMouth == true || playerIsOnLeftSide == true) {
			float startPositionX = eyeBall.transform.localPosition.x;
			float startPositionY = eyeBall.transform.localPosition.y;
			float targetX = 0;
			float targetY = 0;

			if(eyePosition1 == true)
			{
				eyePosition2 = true;
				eyePosition1 = false;
				targetX = leftEyePositions[1].localPosition.x;
				targetY = leftEyePositions[1].localPosition.y;
			}
			else if(eyePosition2 == true)
			{
				eyePosition3 = true;
				eyePosition2 = false;
				targetX = leftEyePositions[2].localPosition.x;
				targetY = leftEyePositions[2].localPosition.y;
			}

			float lerpTimer = 0f;
			float lerpTime = 6f;
			float factor = 0.3f;
			breakOtherLerps = true;
			yield return new WaitForSeconds(0.05f);
			breakOtherLerps = false;

			while (lerpTimer < lerpTime) {

				if (breakOtherLerps == true) {
					break;
				}

				lerpTimer += Time.deltaTime * 1f;
				float perc = lerpTimer / lerpTime;
				float x = lerpTimer / lerpTime;

				perc = Mathf.Pow (2, -10 * perc) * Mathf.Sin ((perc - factor / 4) * (2 * Mathf.PI) / factor) + 1;

				float targetPositionX = LerpUnclamped (startPositionX, targetX, perc);
				float targetPositionY = LerpUnclamped (startPositionY, targetY, perc);

				eyeBall.transform.localPosition = new Vector2 (targetPositionX, targetPositionY);

				yield return 0;
			}
		}
		yield return new WaitForSeconds (1f);
		leftEyeActivated = false;
		rightEyeActivated = false;
		StartCoroutine (ReturnEyeBall ());
		yield return 0;
	}

	/// <summary>
	/// Adds per-frame boss logic after the base AI: attacking, the one-time battle start, and eye
	/// tracking.
	/// </summary>
	public override void UpdateAI () {
		base.UpdateAI ();
		// Any harpoonSpeed other than exactly 1 is pinned to 0.8.
		if (harpoonSpeed != 1f) {
			harpoonSpeed = 0.8f;
		}


		if (isAttacking == true) {
			AttackPlayer ();
		}

		// Consumed on the frame it is seen, so this block runs once after ChangePosition.
		if (bossBeginBattle == true) {
			playerController.battlingKingfish = true;

			bossBeginBattle = false;
			animator.speed = 0.4f;
			// Same layer-9 exclusion as in Init, so renderers darkened there are the ones
			// brightened here, along with the eye if it is still a child and not on layer 9.
			for (int j = 0; j < spriteRenderersInBody.Length; j++) {
				if (spriteRenderersInBody [j].gameObject.layer != 9) {
					StartCoroutine (LerpSizeAndColor (spriteRenderersInBody [j]));
				}
			}
			StartCoroutine (LerpSize ());
			enemySpawnController.GetComponent<EnemySpawnController> ().TurnOffMiniMapIcons ();
			enemySpawnController.SetActive (false);
			StartCoroutine ("MouthBehavior");
		}

		if (eyeLockOnPlayer == true) {
			EyeBallIsLookingAtPlayer ();
		}
	}

	/// <summary>
	/// Turns the eyeball toward the angle of the player-to-eyeball vector minus 130 degrees. The
	/// LerpAngle factor is deltaTime, so each frame covers only a small fraction of the gap.
	/// </summary>
	void EyeBallIsLookingAtPlayer() {
		lookDir = (eyeBall.transform.position - player.position).normalized;
		euler = eyeBall.transform.eulerAngles;
		euler.z = Mathf.LerpAngle (euler.z, Mathf.Atan2 (lookDir.y, lookDir.x) * Mathf.Rad2Deg - 130f, 1f * Time.deltaTime);
		eyeBall.transform.eulerAngles = euler;
		lookAtEuler = euler;
	}

	/// <summary>
	/// Uses the one-shot switch to arm the parts on the player's side and disarm the rest. It then
	/// checks, once, for the drop into the second phase.
	/// </summary>
	void AttackPlayer () {
		if (playerIsOnRightSide == true && attackPatternSwitch == true) {
			attackPatternSwitch = false;
			ActivateRightSide ();
			DeactivateLeftSide ();
			DeactivateRearSide ();
			DeactivateLeftMouth ();
			DeactivateRightMouth ();
		}
		if (playerIsOnLeftSide == true && attackPatternSwitch == true) {
			attackPatternSwitch = false;
			ActivateLeftSide ();
			DeactivateRightSide ();
			DeactivateRearSide ();
			DeactivateLeftMouth ();
			DeactivateRightMouth ();
		}
		if (playerIsInBack == true && attackPatternSwitch == true) {
			attackPatternSwitch = false;
			DeactivateRightSide ();
			DeactivateLeftSide ();
			ActivateRearSide ();
			DeactivateLeftMouth ();
			DeactivateRightMouth ();
		}
		// Mouth "deactivation" only clears the eye activation flags, which end the eye loops at
		// their next check.
		if (playerIsInLeftMouth == true && attackPatternSwitch == true) {
			attackPatternSwitch = false;
			ActivateLeftMouth ();
			DeactivateRightMouth ();
			DeactivateRightSide ();
			DeactivateLeftSide ();
			DeactivateRearSide ();
		}
		if (playerIsInRightMouth == true && attackPatternSwitch == true) {
			attackPatternSwitch = false;
			ActivateRightMouth ();
			DeactivateLeftMouth ();
			DeactivateRightSide ();
			DeactivateLeftSide ();
			DeactivateRearSide ();
		}



		// Dividing by 1.5 puts the threshold at two thirds of max health: with 9000 max health,
		// phase two starts below 6000. bossSecondPhase keeps this from firing again.
		if (bossSecondPhase == false && currentHealth < maxHealth / 1.5f) {
			bossSecondPhase = true;

			eyeBallInSocket = false;
			mouthAnimator.SetBool ("MouthOpen", true);
			leftMouthAnimator.SetBool ("MouthOpen", true);
			eyeAnimator.SetBool ("EyeClose", true);
			eyeAnimator.SetBool ("EyeOpen", false);
			isMouthOpen = true;
			for (int i = 0; i < mouthCollider.Length; i++) {
				mouthCollider[i].enabled = true;
			}
		}
	}

	/// <summary>
	/// Null elements are skipped, so destroyed flaps or cannons leave gaps in the array without
	/// throwing.
	/// </summary>
	void ActivateRightSide () {

		for (int i = 0; i < rightSideFlaps.Length; i++) {
			if (rightSideFlaps [i] != null) {
				rightSideFlaps [i].isFiring = true;
			}
		}

		for (int i = 0; i < rightSideCannons.Length; i++) {
			if (rightSideCannons [i] != null) {
				rightSideCannons [i].firingBeam = true;
			}
		}
	}
	void ActivateLeftSide () {
		
		for (int i = 0; i < leftSideFlaps.Length; i++) {
			if (leftSideFlaps [i] != null) {
				leftSideFlaps [i].isFiring = true;
			}
		}

		for (int i = 0; i < leftSideCannons.Length; i++) {
			if (leftSideCannons [i] != null) {
				leftSideCannons [i].firingBeam = true;
			}
		}
	}

	/// <summary>
	/// rearFrostShed must have been found in Init.
	/// </summary>
	void ActivateRearSide () {
		rearFrostShed.isFiring = true;
		for (int i = 0; i < rearSideFlaps.Length; i++) {
			if (rearSideFlaps != null) {
				rearSideFlaps [i].isFiring = true;
			}
		}
	}

	/// <summary>
	/// Only enables the projectile controller; the eye coroutines set isFiring.
	/// </summary>
	void ActivateLeftMouth () {
		leftMouthProjectileController.enabled = true;
	}

	void ActivateRightMouth () {
		rightMouthProjectileController.enabled = true;
	}

	/// <summary>
	/// This check is on the array rather than each element, so every slot must still hold an
	/// object.
	/// </summary>
	void DeactivateRightSide () {
		for (int i = 0; i < rightSideFlaps.Length; i++) {
			if (rightSideFlaps != null) {
				rightSideFlaps [i].isFiring = false;
			}
		}

		for (int i = 0; i < rightSideCannons.Length; i++) {
			if (rightSideCannons != null) {
				rightSideCannons [i].firingBeam = false;
			}
		}
	}

	void DeactivateLeftSide () {
		for (int i = 0; i < leftSideFlaps.Length; i++) {
			if (leftSideFlaps != null) {
				leftSideFlaps [i].isFiring = false;
			}
		}

		for (int i = 0; i < leftSideCannons.Length; i++) {
			if (leftSideCannons != null) {
				leftSideCannons [i].firingBeam = false;
			}
		}
	}

	void DeactivateRearSide () {
		rearFrostShed.isFiring = false;
		for (int i = 0; i < rearSideFlaps.Length; i++) {
			if (rearSideFlaps != null) {
				rearSideFlaps [i].isFiring = false;
			}
		}
	}



	void DeactivateLeftMouth () {
		leftEyeActivated = false;
	}

	void DeactivateRightMouth () {
		rightEyeActivated = false;
	}

	public override void SetBaseStats () {
		base.SetBaseStats ();
	}

	public override void BerserkerElite ()
	{
		base.BerserkerElite ();
	}

	public override void LostWeakPoint (float amountLost)
	{
		base.LostWeakPoint (amountLost);
	}

	public override void OnDie ()
	{
		base.OnDie ();
		AudioManager.Play (gameObject, "VO/Enemies/CrystalBiome/KingFish/KingFish_death");
	}

	/// <summary>
	/// Plain linear blend without clamping: from 7 to 24 at 0.75 gives 19.75, and at 1.2 it
	/// extrapolates to 27.4, which the elastic eases rely on for overshoot.
	/// </summary>
	public float LerpUnclamped(float from, float to, float value)
	{
		return ((1.0f - value) * from) + (value * to);
	}
}
