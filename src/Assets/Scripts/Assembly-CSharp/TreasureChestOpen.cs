/*
 * A chest that takes one of the player's keys on touch and then spills randomized loot.
 * OnTriggerEnter2D takes the key and spawns a fake key, which Update pulls toward the chest. Once
 * the key is within 0.5 units, OpenUp knocks the lid off, swaps the collider and starts OnOpen,
 * which spawns the override items or rolls credits, health drops and tiered runes, pushing each
 * one out through the chest's front. Start shifts the quality weights by level. A minimap icon
 * fades out through FadeMiniMapIcon and reappears when the player is near or a sonar sweep touches
 * the chest.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TreasureChestOpen : MonoBehaviour {

	float biomeLevel;

	/// <summary>
	/// Credit-versus-rune weights. OnOpen rolls Random.Range(2, chanceOfCredits + chanceOfRunes)
	/// and spawns credits when the roll is below chanceOfCredits. With 6 and 4 the roll runs from 2
	/// to 9, so 2 to 5 gives credits, which is half the rolls.
	/// </summary>
	[Header ("Main Variables")]
	public int chanceOfCredits = 6;
	public int chanceOfRunes = 4;
	public int maxNumberOfItemsDropped = 4;
	public GameObject credits;

	/// <summary>
	/// When this array is non-empty, OnOpen spawns exactly these prefabs in order and skips every
	/// random roll.
	/// </summary>
	public GameObject[] overrideItems;

	/// <summary>
	/// Type weights for a rune roll. Random.Range(0, 2 + 2 + 6) gives 0 to 9: 0 to 6 is a
	/// consumable, 7 to 8 a boat rune and 9 a weapon rune with the defaults.
	/// </summary>
	public int chanceOfConsumableRuneType = 6;
	[Header ("Consumables Variables")]
	public GameObject[] commonConsumables;
	public GameObject[] uncommonConsumables;
	public GameObject[] rareConsumables;
	public GameObject[] epicConsumables;
	public GameObject[] legendaryConsumables;

	public int chanceOfBoatRuneType = 2;
	[Header ("Boat Rune Variables")]
	public GameObject[] commonBoatRune;
	public GameObject[] uncommonBoatRune;
	public GameObject[] rareBoatRune;
	public GameObject[] epicBoatRune;
	public GameObject[] legendaryBoatRune;

	public int chanceOfWeaponRuneType = 2;
	[Header ("Weapon Rune Variables")]
	public GameObject[] commonWeaponRune;
	public GameObject[] uncommonWeaponRune;
	public GameObject[] rareWeaponRune;
	public GameObject[] epicWeaponRune;
	public GameObject[] legendaryWeaponRune;

	/// <summary>
	/// Subtracted from several consumable and health quality thresholds in OnOpen; at its initial 0
	/// the thresholds are the plain cumulative weights.
	/// </summary>
	float magicFindAjustment = 0f;
	PlayerController playerController;

	/// <summary>
	/// Quality weights, read cumulatively. With the defaults a roll from 0 to 987 is common up to
	/// 500, uncommon up to 800, rare up to 950, epic up to 980 and legendary above that. Start
	/// adjusts these values per level before any roll is made.
	/// </summary>
	[Header ("Chance of Rune Quality")]
	public int chanceOfCommonRune = 500;
	public int chanceOfUncommonRune = 300;
	public int chanceOfRareRune = 150;
	public int chanceOfEpicRune = 30;
	public int chanceOfLegendaryRune = 8;

	//Health Drops
	public int chanceOfHealthDrop = 15;
	[Header ("Chance of Health Drops")]
	public GameObject[] commonHealthDrop;
	public GameObject[] uncommonHealthDrop;
	public GameObject[] rareHealthDrop;
	public GameObject[] healthBonus;
	/// <summary>
	/// Percent chance that a health drop is a healthBonus rather than a restore. The test is
	/// strict, so 10 matches rolls 91 to 99, which is 9 in 100, and a value of 0 never matches.
	/// </summary>
	public int chanceOfMaximumHealthIncrease;

	//Open or not
	private bool hasBeenOpened = false;

	//Objects
	private Transform frontFace;

	//Fake Keys
	private GameObject key;
	/// <summary>
	/// Set when a key is taken; while it is true, Update pulls the fake key toward the chest.
	/// </summary>
	private bool ascendKey = false;
	private GameObject newKey;
	private Rigidbody2D keyRigidBody2D;

	//MiniMap
	public Transform miniMapIcon;
	float iconChangeSpeed = 0.7f;

	/// <summary>
	/// Set to make a running FadeMiniMapIcon loop exit, so that a fresh fade can restart from full
	/// opacity.
	/// </summary>
	private bool breakMiniMapLoop = false;

	private GameObject collidePrefab;

	/// <summary>
	/// Set at the end of OpenUp, while OnOpen may still be spawning loot.
	/// </summary>
	[HideInInspector]
	public bool isOpen = false;

	/// <summary>
	/// Sound paths registered with AudioManager in Start; the same strings are later played by
	/// path.
	/// </summary>
	string[] sfx = {
		"UI/Drops/CreditDrop",
		"UI/Drops/RuneDrop",
		"UI/Misc/ChestOpen"
	};

	// Use this for initialization
	void Start () {
		// Bounce prefab that OnOpen parents to each spawned drop, adding a StructureBounce
		// component to it.
		collidePrefab = Resources.Load ("Utility/StructureBounce") as GameObject;
		playerController = GameObject.Find ("Player").GetComponent<PlayerController> ();

		frontFace = transform.Find ("Facial");

		key = Resources.Load ("ItemPrefab/Fake Key") as GameObject;

		// The fade is started even though the icon is hidden just below. The coroutine runs on
		// this chest, so the icon is already fading by the time Update shows it within 10 units.
		StartCoroutine ("FadeMiniMapIcon");

		miniMapIcon.gameObject.SetActive (false);

		// Scales the legendary weight by the level's variation percentage before the level steps
		// below add to it; for example, 8 with a variation of 100 becomes 16.
		chanceOfLegendaryRune = (int)(chanceOfLegendaryRune * (1 + Global.currentLevelData.legendaryRuneDropsVariation / 100));

		// Each level check stands alone, so only the block matching the current level applies. At
		// level 8 the defaults become 200, 150, 190 and 38, and the legendary value goes up by 2.
		if (Global.currentLevel == 2) {
			chanceOfCommonRune -= 50;
		}

		if (Global.currentLevel == 3) {
			chanceOfCommonRune -= 100;
			chanceOfUncommonRune -= 20;
		}

		if (Global.currentLevel == 4) {
			chanceOfCommonRune -= 150;
			chanceOfUncommonRune -= 40;
			chanceOfRareRune += 5;
		}

		else if (Global.currentLevel == 4) {
			chanceOfCommonRune -= 200;
			chanceOfUncommonRune -= 60;
			chanceOfRareRune += 10;
		}

		if (Global.currentLevel == 5) {
			chanceOfCommonRune -= 200;
			chanceOfUncommonRune -= 80;
			chanceOfRareRune += 20;
			chanceOfEpicRune += 2;
		}

		if (Global.currentLevel == 6) {
			chanceOfCommonRune -= 200;
			chanceOfUncommonRune -= 100;
			chanceOfRareRune += 25;
			chanceOfEpicRune += 4;
		}

		if (Global.currentLevel == 7) {
			chanceOfCommonRune -= 250;
			chanceOfUncommonRune -= 120;
			chanceOfRareRune += 30;
			chanceOfEpicRune += 6;
			chanceOfLegendaryRune += 1;
		}

		if (Global.currentLevel == 8) {
			chanceOfCommonRune -= 300;
			chanceOfUncommonRune -= 150;
			chanceOfRareRune += 40;
			chanceOfEpicRune += 8;
			chanceOfLegendaryRune += 2;
		}

		AudioManager.Generate (gameObject, sfx, true);
	}

	//Opening the chest and spawning stuff
	void OnTriggerEnter2D (Collider2D other) {

		// Only a player holding a key can open a closed chest. hasBeenOpened is set at once, so a
		// second touch during the key animation does nothing.
		if (other.gameObject.HasTag ("Player") && !hasBeenOpened && playerController.keys > 0) {

			if(playerController.keys > 0)
				playerController.keys--;

			ascendKey = true;

			//Open the chest
			hasBeenOpened = true;

			//Generate key
			newKey = Instantiate (key, playerController.transform.position, playerController.transform.rotation) as GameObject;
			// The fake key starts at the player and spins. Its Rigidbody2D is kept so that Update
			// can steer it.
			keyRigidBody2D = newKey.gameObject.GetComponent<Rigidbody2D> ();

			keyRigidBody2D.AddTorque (Random.Range (-400, 400));
		} 

		else if (other.gameObject.HasTag ("Player") && !hasBeenOpened && playerController.keys <= 0) {
			//No key, do nothing
		}

		// A sonar sweep shows the icon at full opacity at the chest's position and restarts the
		// fade. breakMiniMapLoop stops any fade already running, and the new coroutine clears the
		// flag after its 0.1 s wait.
		if (other.gameObject.HasTag ("SonarSweep")) {
			Color color = miniMapIcon.GetComponent<Renderer> ().material.color;
			color.a = 1f;
			breakMiniMapLoop = true;
			miniMapIcon.GetComponent<Renderer> ().material.color = color;

			miniMapIcon.position = transform.position;
			miniMapIcon.rotation = transform.rotation;

			StartCoroutine ("FadeMiniMapIcon");
		}
	}

	/// <summary>
	/// Reveals the minimap icon once the player comes within 10 units; nothing here hides it again.
	/// </summary>
	void Update () {
		//Mini map icon
		if (Vector2.Distance (transform.position, playerController.transform.position) < 10f && !miniMapIcon.gameObject.activeSelf) {
			miniMapIcon.gameObject.SetActive (true);
		}

		if (ascendKey) {

			//Get distance

			float distance = Vector2.Distance (transform.position, keyRigidBody2D.gameObject.transform.position);

			// Pull toward the chest grows as the key nears. At 7 units it adds 10 units per second
			// each second, and at 1 unit it adds 70. The clamp below caps speed at 35.
			if (distance > 0.5f) {
				float speed = 70f / distance;
				Vector2 dir = (Vector2)transform.position - (Vector2)newKey.transform.position;
				dir = dir.normalized;

				keyRigidBody2D.velocity += dir * speed * Time.deltaTime;
				keyRigidBody2D.velocity = Vector2.ClampMagnitude (keyRigidBody2D.velocity, 35f);
			} 

			else {
				// Within 0.5 units the key is used up and OpenUp runs; the drops come from the
				// OnOpen coroutine that OpenUp starts.
				ascendKey = false;

				//Open the chest
				StartCoroutine ("OpenUp");
				OnOpen ();

				//Destroy temp key
				Destroy (newKey);
			}
		}
	}

	private IEnumerator OpenUp () {
		//Generate push force
		float randomDirection = Random.Range (-0.2f, 0.2f);
		// The lid is pushed along the chest's facing direction, from its centre toward the Facial
		// child, turned by up to 0.2 radians either way.
		Vector2 heading = (Vector2)frontFace.position - (Vector2)transform.position;
		heading = RotateVector (heading, randomDirection);

		float randomForce = Random.Range (140, 200);
		transform.Find ("ChestFace").GetComponent<Rigidbody2D> ().AddForce (heading.normalized * randomForce);

		// After 0.25 s the flying lid becomes solid and is detached, so it no longer moves with
		// the chest.
		yield return new WaitForSeconds (0.25f);

		transform.Find ("ChestFace").GetComponent<BoxCollider2D> ().isTrigger = false;
		transform.Find ("ChestFace").parent = null;

		// The chest's trigger collider is replaced by a solid 0.6 by 0.2 box, so the player now
		// collides with the opened chest instead of passing through it.
		GetComponent<Collider2D> ().isTrigger = false;
		GetComponent<Collider2D> ().offset = Vector2.zero;

		Destroy (GetComponent<Collider2D> ());
		gameObject.AddComponent<BoxCollider2D> ();
		GetComponent<BoxCollider2D>().size = new Vector2 (0.6f, 0.2f);

		// OnOpen runs as a coroutine only up to its first wait, so isOpen below is set while drops
		// are still coming out.
		StartCoroutine ("OnOpen");

		ScoreManager.AdjustChestsOpenedBonus ();

		isOpen = true;
	}

	private IEnumerator OnOpen () {
		AudioManager.Play (gameObject, "UI/Misc/ChestOpen");
		miniMapIcon.GetComponent<SpriteRenderer> ().enabled = false;

		GameObject newRune;

		// Override items replace every random roll. Each one is spawned 0.1 s after the last, with
		// a push of 300 to 600 and a torque of up to 200 either way.
		if (overrideItems != null && overrideItems.Length > 0) {

			int len = overrideItems.Length;

			for (int i = 0; i < overrideItems.Length; i++) {

				newRune = Instantiate(overrideItems[i], transform.position, transform.rotation) as GameObject;

				if(newRune != null){
					//Generate push force
					float randomDirection = Random.Range (-0.8f, 0.8f);
					Vector2 heading = (Vector2)frontFace.position - (Vector2)transform.position;
					heading = RotateVector (heading, randomDirection);

					float randomForce = Random.Range (300, 600);
					float randomToque = Random.Range (-200, 200);

					newRune.GetComponent<Rigidbody2D> ().AddForce (heading.normalized * randomForce);
					newRune.GetComponent<Rigidbody2D> ().AddTorque (randomToque);
				}

				yield return new WaitForSeconds (0.1f);

			}

		} else {
			// Integer Random.Range excludes its upper bound, so a maximum of 4 gives 3 or 4 items.
			// The level variation then scales that number and the loop truncates it; for example,
			// 4 with 50 percent gives 6.
			float numberOfItemsDropped = Random.Range (3, maxNumberOfItemsDropped + 1);

			numberOfItemsDropped = numberOfItemsDropped * (1f + Global.currentLevelData.NumberOfItemsVariation / 100f);

			int isCredits = 0;

			for (int i = 0; i < (int)numberOfItemsDropped; i++) {
				GameObject newCredit = null;
				newRune = null;

				GameObject newHealth = null;

				bool aHealthDrop = false;
				// Per-item health chance. A roll from 0 to 99 at or above 100 - 15 = 85 hits 15 of
				// the 100 values.
				int isHealth = Random.Range (0, 100);

				if (isHealth >= 100 - chanceOfHealthDrop) {
					aHealthDrop = true;

					int chanceOfHealthType = Random.Range (0, 100);

					// Both health branches roll quality over only the common, uncommon and rare
					// weights, so a health item is never epic or legendary.
					if (chanceOfHealthType > 100 - chanceOfMaximumHealthIncrease) {
						//Increase Health
						int randomRuneQuality = Random.Range (0, chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune);

						if (randomRuneQuality <= chanceOfCommonRune - magicFindAjustment) {
							//Common
							newHealth = Instantiate (healthBonus [0], transform.position, transform.rotation) as GameObject;
						} else if (randomRuneQuality > chanceOfCommonRune && randomRuneQuality <= chanceOfCommonRune + chanceOfUncommonRune - magicFindAjustment) {
							//Uncommon
							newHealth = Instantiate (healthBonus [0], transform.position, transform.rotation) as GameObject;
						} else if (randomRuneQuality - magicFindAjustment > chanceOfCommonRune + chanceOfUncommonRune && randomRuneQuality <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune) {
							//Rare
							newHealth = Instantiate (healthBonus [0], transform.position, transform.rotation) as GameObject;
						} 

					} else {
						//Restore Health
						int randomRuneQuality = Random.Range (0, chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune);

						if (randomRuneQuality <= chanceOfCommonRune - magicFindAjustment) {
							//Common
							newHealth = Instantiate (commonHealthDrop [Random.Range (0, commonHealthDrop.Length)], transform.position, transform.rotation) as GameObject;
						} else if (randomRuneQuality > chanceOfCommonRune && randomRuneQuality <= chanceOfCommonRune + chanceOfUncommonRune - magicFindAjustment) {
							//Uncommon
							newHealth = Instantiate (uncommonHealthDrop [Random.Range (0, uncommonHealthDrop.Length)], transform.position, transform.rotation) as GameObject;
						} else if (randomRuneQuality - magicFindAjustment > chanceOfCommonRune + chanceOfUncommonRune && randomRuneQuality <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune) {
							//Rare
							newHealth = Instantiate (rareHealthDrop [Random.Range (0, rareHealthDrop.Length)], transform.position, transform.rotation) as GameObject;
						} 
							
					}

					//Generate push force
					float randomDirection = Random.Range (-0.8f, 0.8f);
					Vector2 heading = (Vector2)frontFace.position - (Vector2)transform.position;
					heading = RotateVector (heading, randomDirection);

					// Health drops get a stronger push, 400 to 800, than credits or runes, with
					// torque at two thirds of that force.
					float randomForce = Random.Range (400, 800);

					// Each drop gets a child copy of the bounce prefab with StructureBounce added;
					// credits and runes use the same setup below.
					GameObject newCollider = Instantiate (collidePrefab, newHealth.transform.position, newHealth.transform.rotation) as GameObject;
					newCollider.transform.parent = newHealth.transform;

					newHealth.GetComponent<Rigidbody2D> ().AddForce (heading.normalized * randomForce);
					newHealth.GetComponent<Rigidbody2D> ().AddTorque (randomForce / 1.5f);

					newCollider.AddComponent<StructureBounce> ();

				} 
				else {
					//Determine what to spawn
					isCredits = Random.Range (2, chanceOfCredits + chanceOfRunes);
					aHealthDrop = false;
				}

				// isCredits is re-rolled only when the item is not health, so a health item keeps
				// the earlier value. The !aHealthDrop tests keep a health item out of both the
				// credit and rune branches.
				if (isCredits < chanceOfCredits && !aHealthDrop) {
					//Spawn some credits
					int numOfExtraCredits = Random.Range (1, 10);

					// Spawns 1 to 9 credits for a credit item, each with its own drop sound and a
					// push of 300 to 700 turned up to 1 radian either way.
					for (int q = 0; q < numOfExtraCredits; q++) {
						AudioManager.Play (gameObject, "UI/Drops/CreditDrop");

						newCredit = Instantiate (credits, transform.position, transform.rotation) as GameObject;

						//Generate push force
						float randomDirection = Random.Range (-1f, 1f);
						Vector2 heading = (Vector2)frontFace.position - (Vector2)transform.position;
						heading = RotateVector (heading, randomDirection);

						float randomForce = Random.Range (300, 700);

						GameObject newCollider = Instantiate (collidePrefab, newCredit.transform.position, newCredit.transform.rotation) as GameObject;
						newCollider.transform.parent = newCredit.transform;

						newCredit.GetComponent<Rigidbody2D> ().AddForce (heading.normalized * randomForce);
						newCredit.GetComponent<Rigidbody2D> ().AddTorque (randomForce / 2.5f);

						newCollider.AddComponent<StructureBounce> ();

						// Short pauses at indices 3 and 6 release the coins in bursts rather than
						// all in one frame.
						if (q == 3) {
							yield return new WaitForSeconds (0.1f);
						} else if (q == 6) {
							yield return new WaitForSeconds (0.1f);
						} else if (q == 9) {
							yield return new WaitForSeconds (0.1f);
						}
					}
				} else if (!aHealthDrop) {
					//Spawn rune

					int randomRuneType = Random.Range (0, chanceOfBoatRuneType + chanceOfWeaponRuneType + chanceOfConsumableRuneType);
					int randomRuneQuality = Random.Range (0, chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune + chanceOfLegendaryRune);

					AudioManager.Play (gameObject, "UI/Drops/RuneDrop");

					// Type and quality are rolled independently. Consumable thresholds subtract
					// magicFindAjustment, while the boat and weapon tiers below use the plain
					// cumulative weights.
					if (randomRuneType <= chanceOfConsumableRuneType) {
						if (randomRuneQuality <= chanceOfCommonRune - magicFindAjustment) {
							int newCommonConsumable = Random.Range (0, commonConsumables.Length);
							newRune = Instantiate (commonConsumables [newCommonConsumable], transform.position, transform.rotation) as GameObject;
						} else if (randomRuneQuality > chanceOfCommonRune && randomRuneQuality <= chanceOfCommonRune + chanceOfUncommonRune - magicFindAjustment) {
							int newUncommonConsumable = Random.Range (0, uncommonConsumables.Length);
							newRune = Instantiate (uncommonConsumables [newUncommonConsumable], transform.position, transform.rotation) as GameObject;
						} else if (randomRuneQuality - magicFindAjustment > chanceOfCommonRune + chanceOfUncommonRune && randomRuneQuality <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune) {
							int newRareConsumable = Random.Range (0, rareConsumables.Length);
							newRune = Instantiate (rareConsumables [newRareConsumable], transform.position, transform.rotation) as GameObject;
						} else if (randomRuneQuality - magicFindAjustment > chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune && randomRuneQuality <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune) {
							int newEpicConsumable = Random.Range (0, epicConsumables.Length);
							newRune = Instantiate (epicConsumables [newEpicConsumable], transform.position, transform.rotation) as GameObject;
						} else if (randomRuneQuality > chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune && randomRuneQuality <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune + chanceOfLegendaryRune) {
							int newLegendaryConsumable = Random.Range (0, legendaryConsumables.Length);
							newRune = Instantiate (legendaryConsumables [newLegendaryConsumable], transform.position, transform.rotation) as GameObject;
						} 
					} else if (randomRuneType > chanceOfConsumableRuneType && randomRuneType <= chanceOfConsumableRuneType + chanceOfBoatRuneType) {
						//Boat Runes
						if (randomRuneQuality <= chanceOfCommonRune) {
							int newCommonBoatRune = Random.Range (0, commonBoatRune.Length);
							newRune = Instantiate (commonBoatRune [newCommonBoatRune], transform.position, transform.rotation) as GameObject;
							Debug.Log("common");
						} else if (randomRuneQuality > chanceOfCommonRune && randomRuneQuality <= chanceOfCommonRune + chanceOfUncommonRune) {
							int newUncommonBoatRune = Random.Range (0, uncommonBoatRune.Length);
							newRune = Instantiate (uncommonBoatRune [newUncommonBoatRune], transform.position, transform.rotation) as GameObject;
							Debug.Log("uncommon");
						} else if (randomRuneQuality > chanceOfCommonRune + chanceOfUncommonRune && randomRuneQuality <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune) {
							int newRareBoatRune = Random.Range (0, rareBoatRune.Length);
							newRune = Instantiate (rareBoatRune [newRareBoatRune], transform.position, transform.rotation) as GameObject;
							Debug.Log("rare");
						} else if (randomRuneQuality > chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune && randomRuneQuality <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune) {
							int newEpicBoatRune = Random.Range (0, epicBoatRune.Length);
							newRune = Instantiate (epicBoatRune [newEpicBoatRune], transform.position, transform.rotation) as GameObject;
							Debug.Log("epic");
						} else if (randomRuneQuality > chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune && randomRuneQuality <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune + chanceOfLegendaryRune) {
							int newLegendaryBoatRune = Random.Range (0, legendaryBoatRune.Length);
							newRune = Instantiate (legendaryBoatRune [newLegendaryBoatRune], transform.position, transform.rotation) as GameObject;
							Debug.Log("legendary");
						} 
					} else if (randomRuneType > chanceOfConsumableRuneType + chanceOfBoatRuneType) {
						//Weapon Runes
						if (randomRuneQuality <= chanceOfCommonRune) {
							int newCommonWeaponRune = Random.Range (0, commonWeaponRune.Length);
							newRune = Instantiate (commonWeaponRune [newCommonWeaponRune], transform.position, transform.rotation) as GameObject;
						} else if (randomRuneQuality > chanceOfCommonRune && randomRuneQuality <= chanceOfCommonRune + chanceOfUncommonRune) {
							int newUnCommonWeaponRune = Random.Range (0, uncommonWeaponRune.Length);
							newRune = Instantiate (uncommonWeaponRune [newUnCommonWeaponRune], transform.position, transform.rotation) as GameObject;
						} else if (randomRuneQuality > chanceOfCommonRune + chanceOfUncommonRune && randomRuneQuality <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune) {
							int newRareWeaponRune = Random.Range (0, rareWeaponRune.Length);
							newRune = Instantiate (rareWeaponRune [newRareWeaponRune], transform.position, transform.rotation) as GameObject;
						} else if (randomRuneQuality > chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune && randomRuneQuality <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune) {
							int newEpicWeaponRune = Random.Range (0, epicWeaponRune.Length);
							newRune = Instantiate (epicWeaponRune [newEpicWeaponRune], transform.position, transform.rotation) as GameObject;
						} else if (randomRuneQuality > chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune && randomRuneQuality <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune + chanceOfLegendaryRune) {
							int newLegendaryWeaponRune = Random.Range (0, legendaryWeaponRune.Length);
							newRune = Instantiate (legendaryWeaponRune [newLegendaryWeaponRune], transform.position, transform.rotation) as GameObject;
						} 
					}

					if (newRune != null) {
						//Generate push force
						float randomDirection = Random.Range (-0.8f, 0.8f);
						Vector2 heading = (Vector2)frontFace.position - (Vector2)transform.position;
						heading = RotateVector (heading, randomDirection);

						// Runes get a push of 400 to 700 turned up to 0.8 radians, with torque at
						// 0.4 of the force.
						float randomForce = Random.Range (400, 700);
						float randomToque = Random.Range (-150, 150);

						GameObject newCollider = Instantiate (collidePrefab, newRune.transform.position, newRune.transform.rotation) as GameObject;
						newCollider.transform.parent = newRune.transform;

						newRune.GetComponent<Rigidbody2D> ().AddForce (heading.normalized * randomForce);
						newRune.GetComponent<Rigidbody2D> ().AddTorque (randomForce / 2.5f);



						newCollider.AddComponent<StructureBounce> ();
					}
				}


				// Every loot item, whatever its kind, is followed by a 0.1 s pause.
				yield return new WaitForSeconds (0.1f);
			}
		}
	}

	private IEnumerator FadeMiniMapIcon () {
		// This first wait gives a loop stopped by a sonar sweep at least one frame to see
		// breakMiniMapLoop before it is cleared here.
		yield return new WaitForSeconds (0.1f);

		breakMiniMapLoop = false;

		Color color = miniMapIcon.GetComponent<Renderer> ().material.color;
		Color end = new Color (color.r, color.g, color.b, 0f);

		// Each frame moves alpha a fraction of 0.7 × deltaTime toward 0, an ease-out close to
		// exp(-0.7 t). Starting from 1, alpha falls below 0.1 after about ln 10 / 0.7, roughly 3.3
		// s, and the loop ends.
		while (miniMapIcon.GetComponent<Renderer> ().material.color.a >= 0.1f) {
			if (breakMiniMapLoop) {
				break;
			}

			color = Color.Lerp (color, end, iconChangeSpeed * Time.deltaTime);
			miniMapIcon.GetComponent<Renderer> ().material.color = color;
			yield return 0;
		}
	}

	/// <summary>
	/// Rotates v counterclockwise by the given radians with the standard 2D rotation; for example,
	/// (1, 0) turned by 0.2 becomes about (0.980, 0.199).
	/// </summary>
	private Vector2 RotateVector (Vector2 v, float radians)
	{
		return new Vector2 {
			x = v.x * Mathf.Cos (radians) - v.y * Mathf.Sin (radians),
			y = v.x * Mathf.Sin (radians) + v.y * Mathf.Cos (radians)
		};
	}
}
