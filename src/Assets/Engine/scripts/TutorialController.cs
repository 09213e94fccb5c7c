/*
 * Runs a step-by-step tutorial by advancing a saved "tutorialStep" counter as the player completes
 * tasks. Thirteen flags in dict mark finished tasks; each frame Update calls Check1 to Check13,
 * and each check works only once the flag before it is set and its own is not. When every flag up
 * to the current step is set, Update advances the step, replays dialog and shows the matching
 * instruction sprite. The checks share one countdown, miscTimer: a check arms it when the player
 * does the task, and when it runs out the check sets its flag, often spawning the next target and
 * pointing an on-screen arrow at it. An idle timer and the "r" or back button replay the current
 * step's instructions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialController : MonoBehaviour {

	public GameObject minnow;
	public GameObject icepiercer;
	public GameObject chest;
	/// <summary>
	/// Seconds each step waits once its task is detected, before its flag is set.
	/// </summary>
	float miscTime = 2;
	/// <summary>
	/// Seconds without progress before the instructions replay on their own.
	/// </summary>
	float suckTime = 20;
	/// <summary>
	/// Starts equal to suckTime, which keeps the idle countdown off until the first step advance
	/// sets it to 0.
	/// </summary>
	float suckTimer;

	PlayerController player;
	SpearManager spearMgr;
	ThrusterParticlesController thrusters;
	DialogController dialog;
	Inventory inventory;
	float miscTimer;
	/// <summary>
	/// Weak-point count of a fresh tutorial IcePiercer; Check8 and Check9 compare the live count
	/// against it to see if one was destroyed.
	/// </summary>
	float numWeakPoints;
	bool hasUsedItem;
	UnityEngine.UI.Image instructions;
	Loader loader;
	UnityEngine.UI.Slider progress;
	Transform arrow;
	Transform arrowTarget;
	TreasureChestOpen chestObj;

	/// <summary>
	/// Flag i marks task i done; AllClear and the step counter depend on the keys running from 0 to
	/// 12 with no gaps.
	/// </summary>
	Dictionary<int, bool> dict = new Dictionary<int, bool> {
		{ 0, false },
		{ 1, false },
		{ 2, false },
		{ 3, false },
		{ 4, false },
		{ 5, false },
		{ 6, false },
		{ 7, false },
		{ 8, false },
		{ 9, false },
		{ 10, false },
		{ 11, false },
		{ 12, false },
	};

	public Sprite blankSprite;
	public Sprite[] instructionsSpritesPC;

	void Start () {
		// Resets the saved step to 0 each time the scene starts, so the tutorial never resumes
		// midway.
		if(Global.saveData.data.ContainsKey("tutorialStep")) {
			Global.saveData.data["tutorialStep"] = 0;
		}
		else {
			Global.saveData.data.Add("tutorialStep", 0);
		}

		player = GameObject.Find("Player").GetComponent<PlayerController>();
		spearMgr = player.GetComponent<SpearManager>();
		thrusters = GameObject.Find("Thrusters").GetComponent<ThrusterParticlesController>();
		inventory = GameObject.Find("GameCanvas").GetComponent<Inventory>();
		instructions = GameObject.Find("Instructions").GetComponentInChildren<UnityEngine.UI.Image>();
		dialog = GameObject.Find("Dialog").GetComponent<DialogController>();
		dialog.Load("TutorialDialog");
		miscTimer = miscTime;
		suckTimer = suckTime;
		loader = GameObject.Find("Loader").GetComponent<Loader>();
		progress = GameObject.Find("TutorialProgress").GetComponent<UnityEngine.UI.Slider>();
		arrow = GameObject.Find("TutorialArrow").transform;
	}

	/// <summary>
	/// Public entry point; after 5 seconds it sets flag 0 through BeginDialog, which lets the first
	/// step advance.
	/// </summary>
	public IEnumerator StartTutorial() {
		yield return new WaitForSeconds(5);
		StartCoroutine("BeginDialog");
	}

	IEnumerator BeginDialog() {
		yield return new WaitForSeconds(.01f);
		dict[0] = true;
	}

	void Update () {
		// Skipping to the map is allowed only once the loader's fadeTime and lerpTimer are equal.
		if(CustomControls.GetButtonDown("StartButton") && loader.fadeTime == loader.lerpTimer) {
			Global.LoadLevel("Map");
		}

		Check1();
		Check2();
		Check3();
		Check4();
		Check5();
		Check6();
		Check7();
		Check8();
		Check9();
		Check10();
		Check11();
		Check12();
		Check13();

		if(Global.saveData.data.ContainsKey("tutorialStep")) {
			int currentStep = (int) Global.saveData.data["tutorialStep"];
			// Advances one step at a time: at step 0 only flag 0 is checked; once BeginDialog sets
			// it the step becomes 1, and step 1 then also needs flag 1. Resetting suckTimer to 0
			// restarts the idle countdown.
			if(AllClear() && currentStep < dict.Count) {
				progress.value = currentStep;
				ClearText();
				dialog.Run(string.Empty);
				Global.saveData.data["tutorialStep"] = ++currentStep;
				suckTimer = 0;
			}
		}

		// Runs after the advance block, so the step lowered by RepeatInstructions is raised again
		// on the next frame.
		if(Input.GetKeyDown("r") || CustomControls.GetButtonDown("ControllerBack")) {
			RepeatInstructions();
		}

		// Counts only while an instruction sprite is set; reaching 20 seconds replays the
		// instructions and starts a new count.
		if(suckTimer < suckTime && instructions.sprite != null) {
			suckTimer += Time.deltaTime * 1;
			if(suckTimer >= suckTime) {
				RepeatInstructions();
				suckTimer = 0;
			}
		}

		if(arrowTarget == null) {
			arrow.gameObject.SetActive(false);
		}
		else {
			if(!arrow.gameObject.activeSelf) {
				arrow.gameObject.SetActive(true);
			}
			// A target named ChestSpawner is swapped for the spawned TutorialChest once that
			// object exists.
			if(arrowTarget.gameObject.name == "ChestSpawner" && GameObject.Find("TutorialChest") != null) {
				arrowTarget = GameObject.Find("TutorialChest").transform;
			}
			Vector3 difference = arrow.position - arrowTarget.position;
			// Atan2 takes x before y, and negating it and subtracting 90 degrees turns the arrow
			// toward the target; the arrow then moves to the player's position.
			float rotationZ = Mathf.Atan2(difference.x, difference.y) * Mathf.Rad2Deg;
			arrow.rotation = Quaternion.Euler(0, 0, -(rotationZ + 90));
			arrow.position = player.transform.position;
		}
	}

	/// <summary>
	/// Lowers the step by one and restarts dialog; because earlier flags stay set, AllClear is
	/// still true on the next frame, so Update raises the step again and the current step's dialog
	/// replays.
	/// </summary>
	void RepeatInstructions() {
		dialog.StopAllCoroutines();
		int currentStep = (int) Global.saveData.data["tutorialStep"];
		Global.saveData.data["tutorialStep"] = --currentStep;
		dialog.Run(string.Empty);
	}

	void SetText() {
		int currentStep = (int) Global.saveData.data["tutorialStep"];
		// Step n shows instructionsSpritesPC[n - 1]; nothing changes while a controller is in use
		// or at step 0.
		if(currentStep > 0 && !ControllerCursor.usingController) {
			instructions.sprite = instructionsSpritesPC[currentStep - 1];
		}
	}

	void ClearText() {
		instructions.sprite = blankSprite;
	}

	bool AllClear() {
		int currentStep = (int) Global.saveData.data["tutorialStep"];
		// Caps the index at 12, so after the last step it checks every flag.
		int end = currentStep >= dict.Count ? dict.Count - 1 : currentStep;
		for(int i = 0; i <= end; ++i) {
			if(!dict[i]) {
				return false;
			}
		}
		return true;
	}

	void Check1() {
		if(dict[0] && !dict[1]) {
			// Fixed 2-second pause after flag 0, then the timer is refilled for Check2.
			if(miscTimer > 0) {
				miscTimer -= Time.deltaTime * 1;
			}
			else {
				dict[1] = true;
				miscTimer = miscTime;
			}
			SetText();
		}
	}

	void Check2() {
		// Counts down only while the thrusters are in Normal mode; when the count ends a minnow
		// spawns 15 units above the player and the arrow points at it.
		if(dict[1] && !dict[2] && miscTimer > 0) {
			if(thrusters.GetThrusterMode() == ThrusterMode.Normal) {
				miscTimer -= Time.deltaTime;
				if(miscTimer <= 0) {
					dict[2] = true;
					GameObject tutorialFish = Instantiate(minnow, player.transform.position + Vector3.up * 15, Quaternion.identity);
					tutorialFish.GetComponent<FishSpawner>().centerPoint = player.transform;
					arrowTarget = tutorialFish.transform;
					miscTimer = miscTime;
				}
			}
			SetText();
		}
	}

	void Check3() {
		if(dict[2] && !dict[3] && GameObject.Find("CrystalPiranha") != null) {
			float health = GameObject.Find("CrystalPiranha").GetComponent<BasePathFindingAI>().currentHealth;
			// Once the piranha's health reaches 0 the arrow is hidden and the shared timer counts
			// down; it is left at or below 0, which Check4 needs before it can arm.
			if(health <= 0 && miscTime > 0) {
				arrowTarget = null;
				miscTimer -= Time.deltaTime * 1;
				if(miscTimer <= 0) {
					dict[3] = true;
				}
			}
			SetText();
		}
	}

	void Check4() {
		if(dict[3] && !dict[4]) {
			if(miscTimer <= 0) {
				// Arms only when the thrusters drop back to BoostLow or Normal after being in
				// BoostLow; Check5 and Check6 repeat this pattern for BoostMed and BoostHigh.
				if(thrusters.GetThrusterMode() == ThrusterMode.BoostLow || thrusters.GetThrusterMode() == ThrusterMode.Normal) {
					if(thrusters.GetPrevThrusterMode() == ThrusterMode.BoostLow) {
						miscTimer = miscTime;
					}
				}
			}
			if(miscTimer > 0) {
				miscTimer -= Time.deltaTime;
				if(miscTimer <= 0) {
					dict[4] = true;
				}
			}
			SetText();
		}
	}

	void Check5() {
		if(dict[4] && !dict[5]) {
			if(miscTimer <= 0) {
				if(thrusters.GetThrusterMode() == ThrusterMode.BoostLow || thrusters.GetThrusterMode() == ThrusterMode.Normal) {
					if(thrusters.GetPrevThrusterMode() == ThrusterMode.BoostMed) {
						miscTimer = miscTime;
					}
				}
			}
			if(miscTimer > 0) {
				miscTimer -= Time.deltaTime;
				if(miscTimer <= 0) {
					dict[5] = true;
				}
			}
			SetText();
		}
	}

	void Check6() {
		if(dict[5] && !dict[6]) {
			if(miscTimer <= 0) {
				if(thrusters.GetThrusterMode() == ThrusterMode.BoostLow || thrusters.GetThrusterMode() == ThrusterMode.Normal) {
					if(thrusters.GetPrevThrusterMode() == ThrusterMode.BoostHigh) {
						miscTimer = miscTime;
					}
				}
			}
			if(miscTimer > 0) {
				miscTimer -= Time.deltaTime;
				if(miscTimer <= 0) {
					dict[6] = true;
				}
			}
			SetText();
		}
	}

	void Check7() {
		if(dict[6] && !dict[7]) {
			// Throwing the harpoon arms the timer; when it ends a slowed IcePiercer spawns, with
			// every speed on its first child set to 0.01 so it is easy to hit.
			if(spearMgr.harpoonThrown != null && miscTimer <= 0) {
				miscTimer = miscTime;
			}
			if(miscTimer > 0) {
				miscTimer -= Time.deltaTime;
				if(miscTimer <= 0) {
					dict[7] = true;
					GameObject tutorialFish = Instantiate(icepiercer, player.transform.position + Vector3.up * 15, Quaternion.identity);
					tutorialFish.GetComponent<FishSpawner>().centerPoint = player.transform;
					tutorialFish = tutorialFish.transform.GetChild(0).gameObject;
					tutorialFish.GetComponent<BasePathFindingAI>().maxSpeed =
					tutorialFish.GetComponent<BasePathFindingAI>().rotateSpeed =
					tutorialFish.GetComponent<BasePathFindingAI>().lookAtHeadingSpeed =
					tutorialFish.GetComponent<BasePathFindingAI>().lookAtPlayerSpeed =
					tutorialFish.GetComponent<CrystalIcePiercer>().chargeMaxSpeed = .01f;
					tutorialFish.name = "IcePiercerTutorial";
					arrowTarget = tutorialFish.transform;
					numWeakPoints = 3;
				}
			}
			SetText();
		}
	}

	void Check8() {
		if(dict[7] && !dict[8]) {
			// While the timer is idle, a dead tutorial fish is renamed and replaced with a fresh
			// slowed one, so the step can be retried.
			if(miscTimer <= 0) {
				GameObject fish = GameObject.Find("IcePiercerTutorial");
				if(fish != null) {
					if(fish.GetComponent<BasePathFindingAI>().currentHealth <= 0) {
						fish.name = "IcePiercer";
						fish = Instantiate(icepiercer, player.transform.position + Vector3.up * 15, Quaternion.identity);
						fish.GetComponent<FishSpawner>().centerPoint = player.transform;
						fish = fish.transform.GetChild(0).gameObject;
						fish.GetComponent<BasePathFindingAI>().maxSpeed =
						fish.GetComponent<BasePathFindingAI>().rotateSpeed =
						fish.GetComponent<BasePathFindingAI>().lookAtHeadingSpeed =
						fish.GetComponent<BasePathFindingAI>().lookAtPlayerSpeed =
						fish.GetComponent<CrystalIcePiercer>().chargeMaxSpeed = .01f;
						fish.name = "IcePiercerTutorial";
						arrowTarget = fish.transform;
					}
					else {
						WeakPoint[] arr = fish.GetComponentsInChildren<WeakPoint>();
						int weakPointsLeft = arr.Length;
						if(weakPointsLeft == numWeakPoints) {
							for(int i = 0; i < weakPointsLeft; i++) {
								// With all weak points present, hitting any damaged one while
								// harpooning arms the timer; losing a weak point arms it as well.
								if(arr[i].health < arr[i].maxHealth && player.isHarpooning) {
									miscTimer = miscTime;
								}
							}
						}
						else {
							miscTimer = miscTime;
						}
					}
				}
			}
			if(miscTimer > 0) {
				miscTimer -= Time.deltaTime;
				if(miscTimer <= 0) {
					dict[8] = true;
				}
			}
			SetText();
		}
	}

	void Check9() {
		if(dict[8] && !dict[9]) {
			if(miscTimer <= 0) {
				GameObject fish = GameObject.Find("IcePiercerTutorial");
				int weakPointsLeft = fish.GetComponentsInChildren<WeakPoint>().Length;
				// A fish killed with all weak points intact is replaced; destroying a weak point
				// instead sets the fish's health to 0 and arms the timer.
				if(fish.GetComponent<BasePathFindingAI>().currentHealth <= 0 && weakPointsLeft == numWeakPoints) {
					fish.name = "IcePiercer";
					fish = Instantiate(icepiercer, player.transform.position + Vector3.up * 15, Quaternion.identity);
					fish.GetComponent<FishSpawner>().centerPoint = player.transform;
					fish = fish.transform.GetChild(0).gameObject;
					fish.GetComponent<BasePathFindingAI>().maxSpeed =
					fish.GetComponent<BasePathFindingAI>().rotateSpeed =
					fish.GetComponent<BasePathFindingAI>().lookAtHeadingSpeed =
					fish.GetComponent<BasePathFindingAI>().lookAtPlayerSpeed =
					fish.GetComponent<CrystalIcePiercer>().chargeMaxSpeed = .01f;
					fish.name = "IcePiercerTutorial";
					arrowTarget = fish.transform;
				}
				else if(weakPointsLeft < numWeakPoints) {
					arrowTarget = null;
					miscTimer = miscTime;
					fish.GetComponent<BasePathFindingAI>().currentHealth = 0;
				}
			}
			if(miscTimer > 0) {
				miscTimer -= Time.deltaTime;
				if(miscTimer <= 0) {
					dict[9] = true;
					// The chest spawns 17 units above the player, turned 180 degrees about Z.
					GameObject tutorialChest = Instantiate(chest, player.transform.position + Vector3.up * 17, Quaternion.identity * Quaternion.Euler(0, 0, 180));
					arrowTarget = tutorialChest.transform;
					chestObj = tutorialChest.GetComponent<TreasureChestOpen>();
				}
			}
			SetText();
		}
	}

	void Check10() {
		if(dict[9] && !dict[10]) {
			TreasureChestOpen treasureChest = FindObjectOfType<TreasureChestOpen>();
			if(treasureChest != null && treasureChest.isOpen) {
				dict[10] = true;
				arrowTarget = null;
			}
			SetText();
		}
	}

	void Check11() {
		// Item use is recorded every frame, before step 12 begins, so an item used early still
		// counts in Check12.
		BaseConsumable useItem = FindObjectOfType<BaseConsumable>();
		if(!hasUsedItem && useItem != null && useItem.hasBeenUsed) {
			Debug.Log("Has used item.");
			hasUsedItem = true;
		}
		if(dict[10] && !dict[11]) {
			int runeCount = spearMgr.rune.Length;
			for(int i = 0; i < runeCount; i++) {
				// Any rune slot holding an object not named "Runes" counts as an equipped rune and
				// arms the timer.
				if(spearMgr.rune[i] && spearMgr.rune[i].name != "Runes" && miscTimer <= 0) {
					miscTimer = miscTime;
				}
			}
			if(miscTimer > 0) {
				miscTimer -= Time.deltaTime;
				if(miscTimer <= 0) {
					dict[11] = true;
				}
			}
			SetText();
		}
	}

	void Check12() {
		if(dict[11] && !dict[12]) {
			if(miscTimer <= 0 && hasUsedItem) {
				miscTimer = miscTime;
			}
			if(miscTimer > 0) {
				miscTimer -= Time.deltaTime;
				if(miscTimer <= 0) {
					dict[12] = true;
					// Refilled here so Check13 has a full 2 seconds to count down.
					miscTimer = miscTime;
				}
			}
			SetText();
		}
	}

	void Check13() {
		// After the last flag, waits for the dialog to finish and then 2 seconds more before
		// loading the map.
		if(dict[12] && !dialog.isRunning && miscTimer > 0) {
			miscTimer -= Time.deltaTime;
			if(miscTimer <= 0) {
				Global.LoadLevel("Map");
			}
		}
	}
}
