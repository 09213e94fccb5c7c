/*
 * Drives one enemy fish. Start calls Init, which finds scene objects by name, scales stats by the
 * current level data, may roll the fish into an elite, and records the start and end values for
 * the death fade. Each frame Update runs DeathAnimation once health is at or below zero or isDead
 * is set, and runs UpdateAI otherwise. UpdateAI picks a new pathfinding destination whenever its
 * jittered timer expires, or steers the Rigidbody2D through moveDir and UpdatePhysics when
 * pathfinding is off, then fires any enabled projectile mode, turns the fish and ticks its timers.
 * Damage, slows and poison come in through public methods that change currentHealth, slowAmount
 * and sprite colours, and sonar hits show the minimap icons again before they fade.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class BasePathFindingAI : PolyNavAgent {

	//General Variables----------------------//
	[Header ("Stats Variables")]
	public float maxHealth = 10f;
	/// <summary>
	/// Set to maxHealth in SetBaseStats and again in EliteModifiers; Update switches to the death
	/// path as soon as this is zero or less.
	/// </summary>
	public float currentHealth = 10f;
	//General Variables----------------------//

	//AI Movement Variables------------------//
	[Header ("Movement Variables")]
	public float nonPathfindingAcceleration = 3f;
	/// <summary>
	/// SetBaseStats scales this by the level speed variation and also derives
	/// nonPathfindingAcceleration from it, so both start with the same value at runtime.
	/// </summary>
	public float nonPathfindingMaxSpeed = 2f;
	[HideInInspector]
	public float theta;
	[HideInInspector]
	public Vector3 euler;
	[HideInInspector]
	public float proximity;
	[HideInInspector]
	public Vector3 circlePoint;
	[HideInInspector]
	Vector2 point;
	[HideInInspector]
	public Vector3 seekPoint;
	[HideInInspector]
	public Transform target;
	[HideInInspector]
	public float seekAngle;
	[HideInInspector]
	public Vector2 lookDir;
	[HideInInspector]
	public Vector3 lookAtEuler;
	[HideInInspector]
	public Transform player;
	private float tempHealth;
	/// <summary>
	/// Leash radius around startingSpawnLocation; past it, fish that are not bosses or minnows are
	/// sent back to spawn.
	/// </summary>
	public float spawnPointTravelDistance = 45f;
	public float lookAtPlayerSpeed = 2f;
	[HideInInspector]
	public float playerDistance;
	/// <summary>
	/// Checked before isLookingAtPlayer in UpdateAI, so it wins when both are true; BeamFire clears
	/// it while a beam is out.
	/// </summary>
	public bool isLookingAtHeading = true;
	public float lookAtHeadingSpeed = 2f;
	public float healthRegenerationOutOfCombat;
	/// <summary>
	/// The four FrontLocation markers are found by name in Init; FlyByPlayer heads for whichever of
	/// them is farthest from the fish.
	/// </summary>
	[HideInInspector]
	public Transform pointLocation1;
	[HideInInspector]
	public Transform pointLocation2;
	[HideInInspector]
	public Transform pointLocation3;
	[HideInInspector]
	public Transform pointLocation4;
	[HideInInspector]
	public Transform spawnZoneCenterPoint;
	/// <summary>
	/// LeadPlayer turns currentRadius around when it reaches initialRadius (upper bound) or
	/// endRadius (lower bound).
	/// </summary>
	public float initialRadius = 13f;
	public float endRadius = 9f;
	/// <summary>
	/// Scaled by the level in SetBaseStats and by 1.25 for elites, then copied into every child
	/// FishDamage at the end of Init.
	/// </summary>
	public float fishDamage;
	public float additionalKnockback;
	public float bossBounty;
	/// <summary>
	/// temporaryMaxSpeed starts as a copy of maxSpeed in Init, is scaled with it by LostWeakPoint
	/// and BerserkerElite, and is lerped to zero by the death fade.
	/// </summary>
	[HideInInspector]
	public float temporaryMaxSpeed;
	[HideInInspector]
	public Vector2 moveDir;
	private float nonPathfindingAccelerationTemp;
	/// <summary>
	/// Value that ChargeAtPlayer restores both acceleration and max speed to after a charge;
	/// LostWeakPoint and BerserkerElite scale it as well, so a restore keeps their changes.
	/// </summary>
	private float nonPathfindingMaxSpeedTemp;
	public bool isLookingAtPlayer;
	public bool isAttacking;
	/// <summary>
	/// Seconds since the last pathfinding decision; UpdateAI adds deltaTime each frame, compares
	/// the total with waitVariationForUpdateTimer and zeroes it after each decision.
	/// </summary>
	protected float pathfindingUpdateTimer;

	[HideInInspector]
	public float tempDecelerationRate;
	[HideInInspector]
	public float tempSlowingDistance;
	/// <summary>
	/// World position recorded in Init; it is both the centre of the leash check and the
	/// destination of ReturnToSpawnPoint.
	/// </summary>
	[HideInInspector]
	public Vector3 startingSpawnLocation;
	/// <summary>
	/// Damage after level scaling; BerserkerElite multiplies from this value so that its two stages
	/// replace each other instead of compounding.
	/// </summary>
	private float originalFishDamage;
	/// <summary>
	/// SetBaseStats replaces the inspector value with 1 plus the level elite percentage over 100,
	/// and Init multiplies its elite roll by it.
	/// </summary>
	public float chanceOfBeingElite;
	//------------------------------AI Movement Variables//

	//AI Specific Variables-------------------//
	[Header ("Random Point Variables")]
	public float minRandomPointDistance = 6f;
	public float maxRandomPointDistance = 9f;


	[Header ("Circle Variables")]
	public float circularUpdateSpeedReducer = 1f;
	/// <summary>
	/// Orbit radius used by CirclePlayer, CircleTarget and CirclePlayerPhysics.
	/// </summary>
	public float circleDistance = 8f;


	[Header ("Zig Zag Variables")]
	public float zigZagDistance;
	public float minZigZagDistance;
	public float maxZigZagDistance;
	public float zigZagTowardsPlayerAmount;
	/// <summary>
	/// Base seconds between zig-zag turns; each turn adds a random 0 to 0.25 s on top.
	/// </summary>
	public float zigZagRate;
	/// <summary>
	/// Flips on every ZigZagPlayer call so that the angle step alternates between positive and
	/// negative.
	/// </summary>
	private bool zigLeft;
	/// <summary>
	/// Starting zigZagDistance recorded in Init; ZigZagPlayer never grows the radius past it.
	/// </summary>
	private float temporaryZigZagDistance;


	[Header ("Lead Variables")]
	private float radiusDir;
	private float currentRadius;
	public float leadTurnSpeed;
	public float leadRadiusSpeed;
	/// <summary>
	/// Chosen by coin flip in Init; true makes the circling angle decrease (clockwise) and false
	/// makes it increase.
	/// </summary>
	public bool circleTurnRight;
	/// <summary>
	/// Angle kept across calls and shared by the circling and zig-zag behaviours, so switching
	/// between them continues from the same bearing.
	/// </summary>
	private float circularAngle;

	[Header ("Charger Variables")]
	public float chargeDelayTimer = 1.25f;
	public float chargeLength = 1.5f;
	public float chargeMaxSpeed = 15f;
	public float chargeAcceleration = 3f;
	/// <summary>
	/// Turn speed that replaces lookAtPlayerSpeed during a charge; a low value makes the dash hard
	/// to re-aim.
	/// </summary>
	public float lookAtPlayerChargeSpeed = 0.25f;
	private float lookAtPlayerSpeedTemp;
	/// <summary>
	/// False from the start of ChargeAtPlayer until its dash loop ends.
	/// </summary>
	public bool finishedCharge;

	[Header ("Chase Variables")]
	public float chaseDistance = 14f;

	/// <summary>
	/// RunAwayFromPlayer only picks a new destination while the player is closer than runDistance.
	/// </summary>
	[Header ("Run Variables")]
	public float runDistance;
	//-----------AI Specific Variables//

	//AI Booleans------------//
	[Header ("AI Movement Booleans")]
	public bool isChasingAfterPlayer;
	/// <summary>
	/// Physics-mode trigger. ChargeAtPlayer clears it at once when it starts, so the coroutine
	/// starts only once per setting and the flag must be set again for another charge.
	/// </summary>
	public bool isChargingAtPlayer;
	/// <summary>
	/// The pathfinding toggles from isChasingAfterPlayer to isZigZaggingAroundPlayer are all
	/// checked in one decision, and each true one calls SetDestination in UpdateAI's order. Several
	/// behaviours also overwrite waitVariationForUpdateTimer, so the last true one that sets it
	/// decides when the next decision comes.
	/// </summary>
	public bool isRunningFromPlayer;
	public bool isCirclingPlayer;
	public bool isCirclingTarget;
	public bool isLeadingPlayer;
	public bool isFlyingByPlayer;
	public bool isMovingToRandomPointAroundPlayer;
	public bool isZigZaggingAroundPlayer;
	[HideInInspector]
	public bool reverseLookDirection;
	/// <summary>
	/// Set and cleared by the leash check in UpdateAI; while true, the normal behaviours are
	/// skipped.
	/// </summary>
	[HideInInspector]
	public bool returnToSpawnPoint;
	/// <summary>
	/// The physics toggles are tested in else-if order after isChargingAtPlayer, so only the first
	/// true one runs each frame once the physics timer has run out.
	/// </summary>
	[HideInInspector]
	public bool isMovingToRandomPointAroundPlayerWithPhysics;
	[HideInInspector]
	public bool isCirclingPlayerWithPhysics;
	[HideInInspector]
	public bool isChasingAfterPlayerWithPhysics;
	//------------AI Booleans//

	//AI Projectile Variables------------//
	[Header ("AI Projectile Variables")]
	public bool isFiringProjectiles;
	/// <summary>
	/// Shots per burst in BurstFire.
	/// </summary>
	public int numberOfProjectiles = 1;
	public GameObject[] projectiles;
	private int projectileType = 0;
	public Transform[] projectileSpawnLocations;
	public float projectileDamage = 3f;
	private int projectileSpawnLocation = 0;
	public float projectileSpeed = 10f;
	/// <summary>
	/// Largest random angle offset in radians, applied either way; 0.1 allows about ±5.7 degrees.
	/// </summary>
	public float shotSpread = 0.1f;
	/// <summary>
	/// SingleFire, BurstFire and BeamFire all count this one value down, so every enabled mode
	/// subtracts deltaTime from it each frame. A shot or beam starts only once it is zero or below,
	/// and the value is then reloaded from projectileCooldownTemp.
	/// </summary>
	public float projectileCooldown = 2f;
	public bool randomSpawnLocation;
	public bool randomProjectileSpawn;
	/// <summary>
	/// Shots fired so far in the current burst; BurstFire sets it back to 0 when it reaches
	/// numberOfProjectiles.
	/// </summary>
	public int tempNumberOfProjectile;
	[HideInInspector]
	public float projectileCooldownTemp;

	/// <summary>
	/// Scale units per second by which the beam grows toward beamEndSize.
	/// </summary>
	public float beamMoveSpeed = 10f;
	/// <summary>
	/// Countdown before a beam starts growing; BeamFire decrements it every frame and reloads it
	/// from tempBeamPrepareTimer after each beam.
	/// </summary>
	public float beamPrepareTime = 1f;
	[Header("Beam Projectile variables")]
	public Vector2 beamStartSize;
	public Vector2 beamEndSize;
	private float tempBeamPrepareTimer;
	public float beamRotateSpeed = 1.5f;
	/// <summary>
	/// Seconds the beam stays near full size before it resets.
	/// </summary>
	public float holdBeamLength = 3f;
	public GameObject beamObject;
	private float beamUpdateTimer;
	public bool finishedFiringProjectiles;
	/// <summary>
	/// Makes sure the beam collider is enabled once per beam, on the first frame after preparation
	/// ends.
	/// </summary>
	private bool hasBeamBegunFiring;
	private float tempHoldBeamLength;

	[Header ("Burst Fire Variables")]
	public float burstCooldown = 0.05f;
	public float tempBurstCooldown;
	public bool isBurstFiring;

	public bool isSplitShotting;
	public bool isSingleShotting;
	public bool isBeamFiring;
	//-------------AI Projectile Variables//

	//MiniMap Variables--------------------------//
	[Header ("MiniMap Variables")]
	public Transform miniMapIcon;
	/// <summary>
	/// Object named MiniMapSystem found in Init; a sonar hit moves the icon under it after placing
	/// it at the fish.
	/// </summary>
	private Transform miniMapIconParent;
	public List<Transform> miniMapIcons = new List<Transform>();
	/// <summary>
	/// Holds the original parent of each entry in miniMapIcons at the same index, so both lists
	/// must have their items removed together.
	/// </summary>
	private List<Transform> miniMapIconParents = new List<Transform>();
	protected float miniMapIconOffsetY;
	protected float miniMapIconOffsetX;
	public bool multipleMiniMapIconsIsTrue;
	//----------MiniMap Variables//

	//Spawning Variables-------------------------//
	[Header ("Spawning Variables")]
	public float spawnWeight;
	/// <summary>
	/// Lerp rate of the icon fade. At 0.5 and 60 fps, alpha keeps about 99.2% per frame, so it
	/// takes about 287 frames (≈4.8 s) to drop from 1 below 0.1.
	/// </summary>
	private float iconChangeSpeed = 0.5f;
	//------------Spawning Variables//

	//Controller Variables------------------//
	[Header ("Controller Variables")]
	public GameObject enemySpawnController;
	public GameObject battleMusicBox;
	public GameObject bossMusicBox;
	public Animator animator;
	[HideInInspector]
	public PlayerController playerController;
	[HideInInspector]
	public Rigidbody2D rigidBody2D;
	//------------------Controller Variables//


	//AI FISH VARIABLES-------------------------//
	[HideInInspector]
	public FishDamage[] fishDamageSpots;
	[HideInInspector]
	public float keyDropChance;
	[HideInInspector]
	public float legendaryDropChance;
	private float alphaChange = 1;
	private float fishEyesAlphaChange = 1;
	
	[Header ("Timer Variables")]
	public float aiUpdateTimer;
	/// <summary>
	/// UpdateTimers counts this down while it is between 0 and 50. Once it is at or below 0, or at
	/// 50 or more, it sets mjolnirCanBeHit and resets to 1, so the flag turns true again about once
	/// a second.
	/// </summary>
	public float mjolnirTimer;
	[HideInInspector]
	public bool mjolnirCanBeHit;
	//---------------------AI FISH VARIABLES//

	//Enemy Death Variables-----------------------//
	public bool isAnElite;
	[HideInInspector]
	public FishSpawner fishSpawner;
	[HideInInspector]
	public FishDrops fishDrops;
	private GameObject damageText;
	[HideInInspector]
	public bool bossBeginBattle;
	[HideInInspector]
	public bool isBerserker;
	public bool isFireEnchanted;
	public bool isFrostEnchanted;
	public bool isPoisonEnchanted;
	public bool isEarthEnchanted;
	//--------------------Enemy Death Variables//
	public float waitSecondToDie;
	/// <summary>
	/// Set by a sonar hit so that a running FadeMiniMapIcon leaves its loop; the new fade clears it
	/// again after its 0.1 s wait.
	/// </summary>
	[HideInInspector]
	public bool breakMiniMapLoop;
	[HideInInspector]
	public bool isDead;
	/// <summary>
	/// Cached in Init before any elite overlay sprites are created; OnDie fetches it again so that
	/// the death fade covers those overlays too.
	/// </summary>
	private SpriteRenderer[] spriteRenderers;
	public SpriteRenderer[] fishEyes;
	public bool isBoss;
	[HideInInspector]
	public bool isKingFish;
	public bool isMinnow;
	[HideInInspector]
	public LevelData levelData;
	private bool isSlowed;
	private bool isPoisoned;
	/// <summary>
	/// Set by OnDie; it stops the physics branch of UpdateAI and makes sure OnDie runs only once.
	/// </summary>
	private bool deathAnimationBegan;
	/// <summary>
	/// Init sets it to deathTime so the fade branch stays idle; OnDie zeroes it, and DeathAnimation
	/// advances it until it reaches deathTime again.
	/// </summary>
	private float deathTimer;
	[HideInInspector]
	public float deathTime = 4;
	private GameObject key;
	[HideInInspector]
	public float collidingWithStructureTimer;

	//Ai Scaling Variables----------------//
	protected Vector3 startScale;
	protected Vector3 endScale;
	/// <summary>
	/// The corpse shrinks to 65% of the scale it had when Init recorded it.
	/// </summary>
	protected float endScalePerc = 0.65f;
	/// <summary>
	/// HSB brightness of the tint the corpse fades to; white at brightness 0.2 is a dark grey.
	/// </summary>
	private float endBrightPerc = 0.2f;

	private Color startSaturation;
	private Color endSaturation;

	private Color startEyeColor;
	private Color endEyeColor;

	private float startAnimSpeed;
	private float endAnimSpeed;
	//---------------AI Scaling Variables//

	public float frostTimer;
	private bool fireSpawnerBool;
	[HideInInspector]
	public bool isFightingPlayer;
	[HideInInspector]
	protected float tempPhysicsVariationUpdateTimer;
	/// <summary>
	/// Seconds between physics-mode direction picks; MoveToRandomPointAroundPlayerPhysics reloads
	/// it from tempPhysicsVariationUpdateTimer after each pick.
	/// </summary>
	[HideInInspector]
	public float physicsVariationUpdateTimer = 5f;
	/// <summary>
	/// Position of the last frost drop; FrostEnchantedUpdate drops another one once the fish is
	/// more than 2 units from it.
	/// </summary>
	[HideInInspector]
	public Vector3 pointBehindAI;

	private GameObject frostEnchantment;


	private string[] baseSfx = { "UI/Drops/KeyDrop" };

	/// <summary>
	/// Unity calls Start once before the first Update, so Init runs before any UpdateAI frame.
	/// </summary>
	void Start (){
		Init();
	}

	//Sets up the fish, its drops, minimap icons, level stats and elite modifiers
	public virtual void Init (){
	//level data set up is to adjust certain things in game like enemy speed, and health, and damage
		if (transform.parent != null){
			// The spawner is looked for only on the direct parent; a fish without one keeps its
			// inspector spawnWeight.
			fishSpawner = transform.parent.GetComponent<FishSpawner>();
		}
		if (fishSpawner != null){
			spawnWeight = fishSpawner.spawnWeight;
			// Tells the spawner that its fish exists.
			fishSpawner.fishSpawned = true;
		}
	
		gameObject.AddComponent<FishDrops>();
		fishDrops = GetComponent<FishDrops>();
		// The cast truncates spawnWeight, so a weight of 1.8 multiplies the drop count by 1 and
		// any weight below 1 sets it to zero.
		fishDrops.maxNumberOfItemsDropped = fishDrops.maxNumberOfItemsDropped * (int)spawnWeight;
		fishDrops.chanceOfRunes = fishDrops.chanceOfRunes * (int)spawnWeight;

		// Bosses triple the two rune-type chances and double the health-drop chance and the
		// maximum credits.
		if (isBoss) {
			fishDrops.chanceOfBoatRuneType *= 3;
			fishDrops.chanceOfWeaponRuneType *= 3;
			fishDrops.chanceOfHealthDrop *= 2;
			fishDrops.maxCredits *= 2;
		}
		damageText = Resources.Load("Utility/DamageText") as GameObject;
		battleMusicBox = GameObject.Find("MusicBox");
		bossMusicBox = GameObject.Find("BossMusicBox");

		// 1 is the neutral collision speed factor that UpdatePhysics multiplies into its speed
		// cap.
		currentCollisionSpeed = 1;

		// Records the inspector interval so that physics picks can reload the countdown after it
		// has been used.
		tempPhysicsVariationUpdateTimer = physicsVariationUpdateTimer;

		spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
		// Random.value lies in [0, 1], so this is roughly an even coin flip for the orbit
		// direction.
		circleTurnRight = (Random.value <0.5f);
		lookAtPlayerSpeedTemp = lookAtPlayerSpeed;	
		miniMapIconParent = GameObject.Find("MiniMapSystem").transform;
		// The fade waits 0.1 s before reading colours, so the alpha-zero assignment just below has
		// already run by then.
		StartCoroutine("FadeMiniMapIcon");
		// Icons start fully transparent and only appear when a sonar sweep hits the fish.
		miniMapIcon.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0);
		if (multipleMiniMapIconsIsTrue){
			for (int i = 0; i <miniMapIcons.Count; i++){
				miniMapIcons[i].GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0);
				// Records each icon's parent at the same index so that sonar hits can parent the
				// icon back to it.
				miniMapIconParents.Add(miniMapIcons[i].transform.parent);
			}
			
		}
		startingSpawnLocation = transform.position;
		//Beam Projectile
		if(beamObject != null){
			beamStartSize = beamObject.transform.localScale;
			// The beam collider stays off until BeamFire finishes its preparation countdown.
			beamObject.GetComponent<Collider2D>().enabled = false;
			tempBeamPrepareTimer = beamPrepareTime;
		}
		// GameObject.Find works by name, so the scene needs objects called Player and
		// FrontLocation1 to FrontLocation4, or these lines throw.
		playerController = GameObject.Find("Player").GetComponent<PlayerController>();
		pointLocation1 = GameObject.Find("FrontLocation1").transform;
		pointLocation2 = GameObject.Find("FrontLocation2").transform;
		pointLocation3 = GameObject.Find("FrontLocation3").transform;
		pointLocation4 = GameObject.Find("FrontLocation4").transform;
		temporaryZigZagDistance = zigZagDistance;
		temporaryMaxSpeed = maxSpeed;
		player = GameObject.Find("Player").transform;
		rigidBody2D = GetComponent<Rigidbody2D>();
		// Runs before the elite roll so that EliteModifiers multiplies health and damage that
		// already carry the level scaling.
		SetBaseStats();
		// The int overload returns 0 to 99. With a multiplier of 1, only rolls 95 to 99 qualify
		// (5%); with 1.2, 95/1.2 ≈ 79.2, so rolls 80 to 99 qualify (20%).
		float chanceOfBeingEliteTemp = Random.Range(0, 100);
		chanceOfBeingEliteTemp = chanceOfBeingEliteTemp * chanceOfBeingElite;
		if (chanceOfBeingEliteTemp >= 95f && !isMinnow && Application.loadedLevelName != "Tutorial")
			isAnElite = true;
		// King fish can be flagged as elite but skip the stat and visual modifiers.
		if (isAnElite && !isKingFish){
			EliteModifiers();
		}

		// Keeps the fade branch in DeathAnimation (deathTimer < deathTime) off until OnDie resets
		// the timer to zero.
		deathTimer = deathTime;
		startScale = transform.localScale;
		endScale = startScale * endScalePerc;
		startSaturation = Color.white;
		// Converts to HSB so that only the brightness is lowered and the end tint stays neutral
		// grey.
		HSBColor endHSB = HSBColor.FromColor(Color.white);
		endHSB.b = endBrightPerc;
		endSaturation = endHSB.ToColor();
		startEyeColor = Color.white;
		// The eyes fade from opaque white to fully transparent white.
		endEyeColor = startEyeColor;
		endEyeColor.a = 0;
		startAnimSpeed = 1;
		endAnimSpeed = 0;
		key = Resources.Load("ItemPrefab/Chest Key") as GameObject;
		// Runs after SetBaseStats, so this loop replaces the child damage that SetBaseStats scaled
		// with fishDamage, which already includes the level and elite multipliers; knockback is
		// added on top of each child's own value.
		fishDamageSpots = GetComponentsInChildren<FishDamage>();
		if (fishDamageSpots.Length > 0){
			for (int i = 0; i < fishDamageSpots.Length; i++) {
				fishDamageSpots[i].GetComponent<FishDamage>().baseAI = this;
				fishDamageSpots[i].GetComponent<FishDamage>().playerKnockback += additionalKnockback;
				fishDamageSpots[i].GetComponent<FishDamage>().damage = fishDamage;
			}
		}
		// Finds EnemySpawnController 0.1 s after Init, once the other objects have had time to
		// start.
		StartCoroutine("SetLateVariables");
		AudioManager.Generate(gameObject, baseSfx, true);
	}

	/// <summary>
	/// Looks up the spawn controller after a short delay instead of during Init.
	/// </summary>
	IEnumerator SetLateVariables(){
		yield return new WaitForSeconds(0.1f);
		enemySpawnController = GameObject.Find("EnemySpawnController");
	}
	/// <summary>
	/// Takes the current level's percentage variations and applies them to speed, size, health and
	/// damage, then records the runtime values that other methods restore from later. Acceleration
	/// and max speed are both computed from the old max speed before it is overwritten.
	/// </summary>
	public virtual void SetBaseStats ()
	{
		levelData = Global.currentLevelData;
		nonPathfindingAcceleration = nonPathfindingMaxSpeed * (1 + (levelData.enemySpeedVariation / 100));
		nonPathfindingMaxSpeed = nonPathfindingMaxSpeed * (1 + (levelData.enemySpeedVariation / 100));
		maxSpeed = maxSpeed * (1 + (levelData.enemySpeedVariation / 100));
		transform.localScale = transform.localScale * (1 + (levelData.enemySizeVariation / 100));
		maxHealth = maxHealth * (1 + (levelData.enemyHealthVariation / 100));
		// Health is refilled to the scaled maximum, so a fish always starts at full health.
		tempHealth = maxHealth;
		currentHealth = maxHealth;
		fishDamage = fishDamage * (1 + (levelData.enemyDamageVariation / 100));
		originalFishDamage = fishDamage;
		chanceOfBeingElite = 1f + (levelData.enemyEliteEncountersVariation / 100f);

		// Snapshots taken after scaling, so the restores elsewhere return to level-adjusted
		// values.
		tempDecelerationRate = decelerationRate;
		tempSlowingDistance = slowingDistance;
		projectileCooldownTemp = projectileCooldown;
		tempBurstCooldown = burstCooldown;
		// A fresh burst starts with no shots counted.
		tempNumberOfProjectile = 0;
		//AI Movement Test-------------//
		nonPathfindingAccelerationTemp = nonPathfindingAcceleration;
		nonPathfindingMaxSpeedTemp = nonPathfindingMaxSpeed;
		tempHoldBeamLength = holdBeamLength;
		//-------------//

		//extra added to the seting of variables
		fishDamageSpots = GetComponentsInChildren<FishDamage>();
		if (fishDamageSpots.Length > 0)
		{
			for (int i = 0; i < fishDamageSpots.Length; i++)
			{
				// Scales each child's own damage by the level; Init later overwrites it with
				// fishDamage.
				fishDamageSpots[i].GetComponent<FishDamage>().damage *= (1 + (levelData.enemyDamageVariation / 100));
			}
		}
	}
	//Update is called once per frame
	private void Update (){
		// The non-short-circuit | tests both conditions; either one sends the fish down the death
		// path every frame, and health is clamped to zero while it dies.
		if (currentHealth <= 0 | isDead){
			DeathAnimation();
			currentHealth = 0;
		}
		else{
			UpdateAI();
		}
	}
	//called each frame for base enemies
	public virtual void UpdateAI () {
		// Elite updates run every living frame, before movement, so the berserker speed changes
		// apply to this frame's physics.
		if(isAnElite){
			//runs the specific elite behaviors based on what kind of elite it is
				if(isBerserker){
				BerserkerElite();	
			}
					if(isFireEnchanted){
				FireEnchantedUpdate();
			}
					if(isFrostEnchanted){
				FrostEnchantedUpdate();
			}
			if(isEarthEnchanted){
				EarthEnchantedUpdate();
			}
		}

		// After 50 misses the fish heads back to spawn and the next-decision wait becomes 3
		// seconds.
		if (missCounter >= 50) {
			waitVariationForUpdateTimer = 3;
			ReturnToSpawnPoint();
		}
		// Speed factor during structure collisions: collisionSpeed applies while the timer is at
		// or above zero, then 1 is restored once and the timer is parked at -1000 so that branch
		// does not repeat.
		if (collidingWithStructureTimer >= 0) {
			currentCollisionSpeed = collisionSpeed;
			collidingWithStructureTimer -= Time.deltaTime * 1;

		//resets the collision speed after the collision
		} else if (collidingWithStructureTimer <= 0 && collidingWithStructureTimer >= -10) {
			currentCollisionSpeed = 1;
			collidingWithStructureTimer = -1000;
		}
		//Below is the pathfindingupdate timer        
		if ((pathfindingUpdateTimer >= waitVariationForUpdateTimer && usingPathfinding) ||( beginNewPath && usingPathfinding)) {
			//wait time for the next update, varied with the aiUpdateTimer set on the prefab
			waitVariationForUpdateTimer = Random.Range (0.1f, 0.2f) + aiUpdateTimer;
			//Gets distance from spawn for each enemy and compares it to the spawn point travel distance; once it is reached the enemy returns to the spawn point.
			float spawnDistance = Vector2.Distance (transform.position, startingSpawnLocation);
			// Bosses and minnows are never leashed. A leashed fish waits 10 s before its next
			// check, and the flag clears at the first check made back inside the radius.
			if (spawnDistance >= spawnPointTravelDistance && !isBoss && !isMinnow) {
				returnToSpawnPoint = true;
				waitVariationForUpdateTimer = 10;
			} 
			else if (spawnDistance < spawnPointTravelDistance && !isBoss && !isMinnow) {
				returnToSpawnPoint = false;
			}
			if (returnToSpawnPoint && !isBoss && !isMinnow) {
				ReturnToSpawnPoint();
			} else {
				//pathfinding move behaviors toggled in the inspector
				if(isChasingAfterPlayer){
					ChasingAfterPlayer();
				}
				if(isRunningFromPlayer){
						RunAwayFromPlayer();
				}
				if (isCirclingPlayer) {
					CirclePlayer ();
				}
				if(isCirclingTarget){
					CircleTarget();
				}
				if (isLeadingPlayer){
					LeadPlayer ();
				}
				if (isFlyingByPlayer) {
					FlyByPlayer ();
				}
				if (isZigZaggingAroundPlayer) {
					ZigZagPlayer ();
				}
				if (isMovingToRandomPointAroundPlayer){
					MoveToRandomPointAroundPlayer();
				}
			}
			//resets the timers for next part of the update AI call
			pathfindingUpdateTimer = 0;
			beginNewPath = false;
		}
			//if the pathfinding is turned off then the physics movement functions will be used
		else if (!usingPathfinding && !deathAnimationBegan) {
			//waits before picking a new direction to move in
			if(physicsVariationUpdateTimer <= 0){
				if (isChargingAtPlayer) {
					StartCoroutine ("ChargeAtPlayer");
				}
				else if (isMovingToRandomPointAroundPlayerWithPhysics) {
					MoveToRandomPointAroundPlayerPhysics();
				}
				else if (isCirclingPlayerWithPhysics) {
					CirclePlayerPhysics ();	
				}
				else if (isChasingAfterPlayerWithPhysics) {
					ChasingAfterPlayerPhysics ();
				}
			}
				
			//applies the move direction to the rigidbody
			UpdatePhysics();
		}
		//fire types toggled in the inspector
			if(isFiringProjectiles){
				if(isBurstFiring)
					BurstFire();
				if(isSingleShotting)
					SingleFire();
				if(isBeamFiring)
					BeamFire();
			}
		//turns the AI toward where it is heading or toward the player
		if (isLookingAtHeading) {
			LookAtHeading ();
		}
		else if (isLookingAtPlayer){
			LookAtPlayer();
		}
		//awakens a boss once it has taken damage
		if(isBoss && currentHealth < maxHealth && !isAttacking && !isKingFish)
			AwakenBoss();
		//updates the timers
		if(physicsVariationUpdateTimer >= 0){
			physicsVariationUpdateTimer -= Time.deltaTime * 1;
		}
		pathfindingUpdateTimer += Time.deltaTime * 1;
		UpdateTimers();
	}
	//updates the timers for various functions
	public void 	UpdateTimers (){
		// Runs every living frame; frostTimer only counts down and stays wherever it lands at zero
		// or below.
		if (mjolnirTimer > 0 && mjolnirTimer < 50) {
			mjolnirTimer -= Time.deltaTime * 1;
		} else {
			mjolnirCanBeHit = true;
			mjolnirTimer = 1;
		}
		if (frostTimer > 0) {
			frostTimer -= Time.deltaTime * 1;

		}
	}

	/// <summary>
	/// Overridable hook; the base version only raises bossBeginBattle.
	/// </summary>
	public virtual void AwakenBoss(){
		bossBeginBattle = true;
	}

	/// <summary>
	/// Sets both seekPoint and the navigation destination, so LookAtHeading also faces the spawn
	/// point.
	/// </summary>
	public void ReturnToSpawnPoint(){
		seekPoint = startingSpawnLocation;
		SetDestination(seekPoint);
	}
	//rest of the Movement Behaviors are below here
	public void ChasingAfterPlayer(){
		// Aims at the player's current position; the destination is only refreshed at each
		// pathfinding decision.
		seekPoint = player.transform.position;
		SetDestination(seekPoint);
	}
	/// <summary>
	/// Charge sequence: it stops thrust and clears the trigger, waits chargeDelayTimer, zeroes the
	/// velocity, swaps in the charge acceleration, speed and turn rate, re-aims moveDir at the
	/// player every frame for chargeLength seconds, then restores the values. Both acceleration and
	/// max speed are restored from the max-speed snapshot, just as SetBaseStats starts them equal.
	/// </summary>
	public IEnumerator ChargeAtPlayer(){
		moveDir = Vector2.zero;
		finishedCharge = false;
		isChargingAtPlayer = false;
		yield return new WaitForSeconds(chargeDelayTimer);
		lookAtPlayerSpeed = lookAtPlayerChargeSpeed;
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		nonPathfindingAcceleration = chargeAcceleration;
		nonPathfindingMaxSpeed = chargeMaxSpeed;
		var timer = 0f;
		while(timer < chargeLength) {
			timer += Time.deltaTime;
			moveDir = PhysicsSeek(player.position);
			yield return 0;
		}
		finishedCharge = true;
		nonPathfindingAcceleration = nonPathfindingMaxSpeedTemp;
		nonPathfindingMaxSpeed = nonPathfindingMaxSpeedTemp;
		lookAtPlayerSpeed = lookAtPlayerSpeedTemp;
	}
	//physics counterpart of MoveToRandomPointAroundPlayer
	public void MoveToRandomPointAroundPlayerPhysics () {
		// Uniform angle in [0, 2π); for example, θ = π/2 with a distance of 7 puts the target 7
		// units straight above the player.
		theta = Random.value * 2 * Mathf.PI;
		circlePoint.x = Mathf.Cos(theta);
		circlePoint.y = Mathf.Sin(theta);
		seekPoint = player.transform.position + circlePoint * Random.Range(minRandomPointDistance, maxRandomPointDistance);
		moveDir = PhysicsSeek(seekPoint);
		// Reloads the physics countdown so that the fish keeps this direction until the next pick.
		physicsVariationUpdateTimer = tempPhysicsVariationUpdateTimer;
		Debug.Log("test");
	}
	//physics counterpart of ChasingAfterPlayer
	public void ChasingAfterPlayerPhysics () {
		// Runs every frame once the physics timer has expired, so the direction follows the player
		// continuously.
		seekPoint = player.transform.position;
		moveDir = PhysicsSeek(seekPoint);
	}
	//physics counterpart of CirclePlayer
	public void CirclePlayerPhysics () {
		// The angle advances by 2π·deltaTime/circularUpdateSpeedReducer each frame, and moveDir
		// points at the orbit point circleDistance away from the player.
		playerDistance = Vector2.Distance(transform.position, player.transform.position);
		theta = 2 * Mathf.PI;
		if (circleTurnRight) {
			circularAngle -= theta * Time.deltaTime / circularUpdateSpeedReducer;
		}
		else {
			circularAngle += theta * Time.deltaTime / circularUpdateSpeedReducer;
			}
		circlePoint.x = Mathf.Cos(circularAngle);
		circlePoint.y = Mathf.Sin(circularAngle);
		seekPoint = player.transform.position + circlePoint * circleDistance;
		moveDir = PhysicsSeek(seekPoint);
	
	}
	//First part of the runaway AI
	public void RunAwayFromPlayer () {
		// The destination is the player's position mirrored through the fish, 2·fish − player: a
		// fish at (0,0) with the player at (3,0) heads for (-3,0).
		playerDistance = Vector2.Distance(transform.position, player.transform.position);
		if(playerDistance < runDistance){
			seekPoint = PhysicsSeek(player.position);
			SetDestination(transform.position - seekPoint);	
		}
	}
	//This is used if target is not set to player
	public void CircleTarget () {
		// Same orbit as CirclePlayer around target; the 0.1 s wait makes decisions come about
		// every 0.1 s so the orbit point moves smoothly.
		playerDistance = Vector2.Distance(transform.position, target.transform.position);
		theta = 2 * Mathf.PI;
		if (circleTurnRight) {
			circularAngle -= theta * Time.deltaTime / circularUpdateSpeedReducer;
		}
		else {
			circularAngle += theta * Time.deltaTime / circularUpdateSpeedReducer;
			}
		circlePoint.x = Mathf.Cos(circularAngle);
		circlePoint.y = Mathf.Sin(circularAngle);
		seekPoint = target.transform.position + circlePoint * circleDistance;
		
		SetDestination(seekPoint);
		waitVariationForUpdateTimer = 0.1f;
	}
	/// <summary>
	/// Moves the orbit angle on by one step and sends the fish to the point circleDistance from the
	/// player at that angle; the short 0.1 s wait refreshes the destination often.
	/// </summary>
	public void CirclePlayer () {
		playerDistance = Vector2.Distance(transform.position, player.transform.position);
		theta = 2 * Mathf.PI;
		if (circleTurnRight) {
			circularAngle -= theta * Time.deltaTime / circularUpdateSpeedReducer;
		}
		else {
			circularAngle += theta * Time.deltaTime / circularUpdateSpeedReducer;
			}
		circlePoint.x = Mathf.Cos(circularAngle);
		circlePoint.y = Mathf.Sin(circularAngle);
		seekPoint = player.transform.position + circlePoint * circleDistance;
		SetDestination(seekPoint);
		waitVariationForUpdateTimer = 0.1f;
	}

	/// <summary>
	/// Picks the farthest of the four front markers. All the comparisons are strict, so on a tie
	/// none matches and seekPoint keeps its previous value; the 1 s wait keeps one pass from being
	/// re-aimed too often.
	/// </summary>
	public void FlyByPlayer () {
		float pointLocation1Distance = Vector2.Distance(pointLocation1.transform.position, transform.position);
		float pointLocation2Distance = Vector2.Distance(pointLocation2.transform.position, transform.position);
		float pointLocation3Distance = Vector2.Distance(pointLocation3.transform.position, transform.position);
		float pointLocation4Distance = Vector2.Distance(pointLocation4.transform.position, transform.position);
		
		//compares all four distances and finds the longest distance
		if(pointLocation1Distance > pointLocation2Distance && pointLocation1Distance > pointLocation3Distance && pointLocation1Distance > pointLocation4Distance){
			seekPoint = pointLocation1.transform.position;
		}
		else if (pointLocation2Distance > pointLocation1Distance && pointLocation2Distance > pointLocation3Distance && pointLocation2Distance > pointLocation4Distance){
			seekPoint = pointLocation2.transform.position;
		}
		else if (pointLocation3Distance > pointLocation1Distance && pointLocation3Distance > pointLocation2Distance && pointLocation3Distance > pointLocation4Distance){
			seekPoint = pointLocation3.transform.position;
		}
		else if (pointLocation4Distance > pointLocation1Distance && pointLocation4Distance > pointLocation3Distance && pointLocation4Distance > pointLocation2Distance){
			seekPoint = pointLocation4.transform.position;
		}
		
		SetDestination(seekPoint);
		waitVariationForUpdateTimer = 1f;
	}
	/// <summary>
	/// seekPoint is built from the circlePoint left by the previous call at a fixed 5 units, so the
	/// angle advanced here only takes effect at the next decision; theta is shared with the other
	/// behaviours, which can reset it.
	/// </summary>
	public void LeadPlayer () 
	{
		seekPoint = player.transform.position + circlePoint * 5f;
		theta = theta + (leadTurnSpeed * Time.deltaTime);
		currentRadius = currentRadius + (radiusDir * leadRadiusSpeed * Time.deltaTime);
		if(currentRadius <= endRadius){
			radiusDir = 1;
		}
		else if (currentRadius >= initialRadius){
			radiusDir = -1;
		}
		circlePoint.x = Mathf.Cos(theta);
		circlePoint.y = Mathf.Sin(theta);
		
		SetDestination(seekPoint);
		LookAtHeading();
		waitVariationForUpdateTimer = 0.1f;
	}

	/// <summary>
	/// Each call turns the angle by ±2π·r/100, where r is drawn from [minZigZagDistance,
	/// maxZigZagDistance], with the sign alternating; r = 10 gives ±0.63 rad (36°). After that the
	/// radius grows by zigZagTowardsPlayerAmount while half the player distance exceeds it and it
	/// is below the starting value, and otherwise shrinks while it is positive and the player is
	/// within 20 units.
	/// </summary>
	public void ZigZagPlayer () 
	{
		playerDistance = Vector2.Distance(transform.position, player.transform.position);
		theta = 2 * Mathf.PI;
		if(zigLeft){
			circularAngle = circularAngle + (theta * Random.Range(minZigZagDistance, maxZigZagDistance) / 100);
			zigLeft = false;
		}
		else{
			circularAngle = circularAngle + (-theta * Random.Range(minZigZagDistance, maxZigZagDistance) / 100);
			zigLeft = true;
		}

		circlePoint.x = Mathf.Cos(circularAngle);
		circlePoint.y = Mathf.Sin(circularAngle);
		seekPoint = player.transform.position + circlePoint * zigZagDistance;
		
		SetDestination(seekPoint);
		waitVariationForUpdateTimer = zigZagRate + Random.Range(0, 0.25f);
		if (playerDistance / 2  > zigZagDistance && zigZagDistance < temporaryZigZagDistance){
			zigZagDistance += zigZagTowardsPlayerAmount;
		}
		
		else if (zigZagDistance > 0 && playerDistance < 20){
			zigZagDistance -= zigZagTowardsPlayerAmount;
		}
	}
	/// <summary>
	/// Picks a fresh random angle and distance at every decision, so the destination jumps around
	/// the player.
	/// </summary>
	public void MoveToRandomPointAroundPlayer () {
		theta = Random.value * 2 * Mathf.PI;
		circlePoint.x = Mathf.Cos(theta);
		circlePoint.y = Mathf.Sin(theta);
		seekPoint = player.transform.position + circlePoint * Random.Range(minRandomPointDistance, maxRandomPointDistance);
		SetDestination(seekPoint);
	}

	//for all the shooting AI

	public void SingleFire () {
		// Fires one shot aimed at the player's current position, with a random spread, then
		// reloads the cooldown.
		if(projectileCooldown <= 0){
			//allows the enemy to chose multiple spawn locations from an array of potential spawn points
			if(randomSpawnLocation){
				projectileSpawnLocation = Random.Range(0, projectileSpawnLocations.Length - 1);
			}
			else {
				if(projectileSpawnLocation >= projectileSpawnLocations.Length)
					projectileSpawnLocation = 0;
				if(projectileSpawnLocation < projectileSpawnLocations.Length - 1)
					projectileSpawnLocation++;
			}
			//allows for a variety of potential projectiles to be spawned all with the same script
			if(projectileType < projectiles.Length){
				// Random.Range with int bounds excludes the upper bound, so this pick is always a
				// valid index into projectiles.
				projectileType = Random.Range(0, projectiles.Length);
			}
			else {
				if(projectileType >= projectiles.Length)
					projectileType = 0;
				if(projectileType < projectiles.Length)
					projectileType++;
			}
			//just calc for the shotspread before firing
			float angleOffset = (-1f + Random.value * 2f) * shotSpread;
			Vector2 shootDir = (player.transform.position - transform.position);
			shootDir = RotateVector(shootDir, angleOffset);
			//instantiate projectiles
			GameObject probe = Instantiate(projectiles[projectileType], projectileSpawnLocations[projectileSpawnLocation].position, Quaternion.identity) as GameObject;
			//calculate the eulers for each projectile
			Vector3 shootEuler = probe.transform.eulerAngles;
			// Subtracting 90 degrees turns the atan2 angle, measured from +x, into the z rotation
			// that points the projectile's up axis along the shot.
			shootEuler.z = Mathf.Atan2(shootDir.y, shootDir.x) * Mathf.Rad2Deg - 90;
			probe.transform.eulerAngles = shootEuler;
			//sets some projectile stats in the baseProjectile script
			BaseProjectile baseProjectile = probe.GetComponent<BaseProjectile>();
			baseProjectile.speed = projectileSpeed;
			baseProjectile.direction = shootDir.normalized;
			baseProjectile.damage = projectileDamage;
			//resets the projectile cool down
			projectileCooldown = projectileCooldownTemp;
		}
		//counts down the cool down
		if(projectileCooldown >= 0)
			projectileCooldown -= Time.deltaTime;
	}
	/// <summary>
	/// Starts the coroutine that applies a temporary slow.
	/// </summary>
	public void RecieveSlow(float aiSlowAmount, float slowLength, bool isFrost){
		StartCoroutine(RecieveSlowCoroutine(aiSlowAmount, slowLength, isFrost));
	}
	//lowers slowAmount and the animation speed for the slow length, then restores them
	public IEnumerator RecieveSlowCoroutine(float aiSlowAmount, float slowLength, bool isFrost){
		// While a slow is active, and for 1 s after it ends, further slows are ignored. For
		// aiSlowAmount 0.3, slowAmount falls by 0.3 and every child animator runs at 0.7× speed
		// until slowLength has passed; then the animators are divided back and slowAmount is set
		// to 1.
		if(!isSlowed){
			slowAmount -= aiSlowAmount;
			isSlowed = true;
			Animator[] animators = GetComponentsInChildren<Animator>();
			for(int i = 0; i < animators.Length; i++){
				animators[i].speed *= (1 - aiSlowAmount);
			}
			if(isFrost){
				for(int i = 0; i < spriteRenderers.Length; i++){
					spriteRenderers[i].material.color = new Color(0.6f, 0.6f, 1, 1);
				}
			}
			yield return new WaitForSeconds(slowLength);
			for(int i = 0; i < animators.Length; i++){
				animators[i].speed /= (1 - aiSlowAmount);
			}
			
			if(isFrost){
				for(int i = 0; i < spriteRenderers.Length; i++){
					spriteRenderers[i].material.color = new Color(1f, 1f, 1, 1);
				}
			}
			slowAmount = 1;
			yield return new WaitForSeconds(1);
			isSlowed = false;
		}
	}
	/// <summary>
	/// Starts the coroutine that applies poison over time.
	/// </summary>
	public void RecievePoison(int numberOfTicks, float damagePerTick, GameObject other){
		StartCoroutine(RecievePoisonCoroutine(numberOfTicks, damagePerTick, other));
	}
	/// <summary>
	/// Tints the sprites green while keeping their alpha and deals damagePerTick once a second for
	/// numberOfTicks seconds through RecieveDamage, then restores white. Calls are not guarded, so
	/// several poisons run side by side, and OnDie's StopAllCoroutines ends any that are running.
	/// </summary>
	public IEnumerator RecievePoisonCoroutine(int numberOfTicks, float damagePerTick, GameObject other){
		isPoisoned = true;
		SpriteRenderer sprite = GetComponent<SpriteRenderer>();
		if(sprite != null){
			sprite.color = new Color(0.5f, 1, 0.5f, sprite.color.a);
		}
		if(spriteRenderers != null){
			for(int i = 0; i < spriteRenderers.Length; i++){
				spriteRenderers[i].color = new Color(0.5f, 1, 0.5f, spriteRenderers[i].color.a);
			}
		}
		for(int i = 0; i < numberOfTicks; i++){
			RecieveDamage(damagePerTick, gameObject, other.gameObject);
			yield return new WaitForSeconds(1);
		}
		isPoisoned = false;
		if(sprite != null){
			sprite.color = new Color(1, 1, 1, sprite.color.a);
		}
		if(spriteRenderers != null){
			for(int i = 0; i < spriteRenderers.Length; i++){
				spriteRenderers[i].color = new Color(1, 1, 1, spriteRenderers[i].color.a);
			}
		}
	}
	/// <summary>
	/// When the cooldown is done, it is parked at -2 so it neither ticks nor restarts while the
	/// burst runs. One shot leaves each time burstCooldown reaches zero, and once
	/// numberOfProjectiles shots are out the indices reset and the cooldown reloads. With 3 shots
	/// and a 0.05 s gap, shots leave at about 0, 0.05 and 0.10 s.
	/// </summary>
	public void BurstFire () {
		if(projectileCooldown <= 0){
			projectileCooldown = -2;
			if(burstCooldown <= 0 && tempNumberOfProjectile < numberOfProjectiles){
				if(randomSpawnLocation){
				projectileSpawnLocation = Random.Range(0, projectileSpawnLocations.Length - 1);
			}
			else {
				if(projectileSpawnLocation < projectileSpawnLocations.Length - 1)
					projectileSpawnLocation++;
			}
			if(projectileType < projectiles.Length){
				projectileType = Random.Range(0, projectiles.Length);
			}
			else {
				if(projectileType < projectiles.Length)
					projectileType++;
			}
			//Does somewhat normal shooting procedures using above variables while calling
			float angleOffset = (-1f + Random.value * 2f) * shotSpread;
			Vector2 shootDir = (player.transform.position - transform.position);
			shootDir = RotateVector (shootDir, angleOffset);
			GameObject probe = Instantiate (projectiles[projectileType], projectileSpawnLocations[projectileSpawnLocation].position, Quaternion.identity) as GameObject;
			Vector3 shootEuler = probe.transform.eulerAngles;
			shootEuler.z = Mathf.Atan2 (shootDir.y, shootDir.x)*Mathf.Rad2Deg - 90;
			probe.transform.eulerAngles = shootEuler;
			BaseProjectile baseProjectile = probe.GetComponent<BaseProjectile>();
			baseProjectile.speed = projectileSpeed;
			baseProjectile.direction = shootDir.normalized;
			baseProjectile.damage = projectileDamage;
	
			burstCooldown = tempBurstCooldown;
			tempNumberOfProjectile++;
			}
			//Resets the cooldowns once the burst is done
			if(tempNumberOfProjectile >= numberOfProjectiles){
				tempNumberOfProjectile = 0;
				projectileCooldown = projectileCooldownTemp;
				tempNumberOfProjectile = 0;
				projectileSpawnLocation = 0;
				projectileType = 0;
				burstCooldown = 0;
			}
	
		}
		if(projectileCooldown >= 0)
			projectileCooldown -= Time.deltaTime;
		if (burstCooldown >= 0)
			burstCooldown -= Time.deltaTime;
			
	}
	
	/// <summary>
	/// Grows beamObject instead of spawning projectiles. beamPrepareTime counts down every frame,
	/// cooldown included, so it only delays a beam if it is longer than the cooldown left. Growth
	/// continues until x passes 90% of the end size, and the hold timer runs from 85%, so the two
	/// overlap. When the hold ends, the collider, turn speed, scale and timers all reset and the
	/// cooldown reloads.
	/// </summary>
	public void BeamFire () 
	{
		if(projectileCooldown <= 0){
			//turns toward the player at the beam rotate speed while attacking
		lookAtPlayerSpeed = beamRotateSpeed;
		//Somewhat copies the normal shooting but grows the beam object instead of instantiating
		if(beamPrepareTime <= 0){
			if(!hasBeamBegunFiring){
				beamObject.GetComponent<Collider2D>().enabled = true;
				hasBeamBegunFiring = true;
			}
			isLookingAtPlayer = true;
			isLookingAtHeading = false;
			if(beamObject.transform.localScale.x <= beamEndSize.x * 0.9f){
				beamObject.transform.localScale = Vector2.MoveTowards(beamObject.transform.localScale, beamEndSize, beamMoveSpeed * Time.deltaTime);	
				
			}
			//holds the beam for a time, then resets the beam variables
			if(beamObject.transform.localScale.x >= beamEndSize.x * 0.85f){
				holdBeamLength -= Time.deltaTime * 1;
				if(holdBeamLength <= 0){
					beamObject.GetComponent<Collider2D>().enabled = false;
					hasBeamBegunFiring = false;
					lookAtPlayerSpeed = lookAtPlayerSpeedTemp;
					projectileCooldown = projectileCooldownTemp;
					beamObject.transform.localScale = beamStartSize;
					beamPrepareTime = tempBeamPrepareTimer;
					holdBeamLength = tempHoldBeamLength;
				}
			}
		}
		}
		
		if(projectileCooldown >= 0)
			projectileCooldown -= Time.deltaTime;
		if (beamPrepareTime >= 0){
			beamPrepareTime -= Time.deltaTime;
		}
	}


	/// <summary>
	/// Eases the z rotation toward seekPoint. The lerp factor is
	/// lookAtHeadingSpeed·slowAmount·deltaTime, so speed 2 at 60 fps covers about 3.3% of the
	/// remaining angle each frame, and slows turn the fish more slowly.
	/// </summary>
	public void LookAtHeading () {
		if (reverseLookDirection == false) {
			lookDir = (seekPoint - transform.position).normalized;
		}
		else {
			lookDir = (-seekPoint - transform.position).normalized;
		}
		euler = transform.eulerAngles;
		euler.z = Mathf.LerpAngle(euler.z, Mathf.Atan2(lookDir.y,lookDir.x)*Mathf.Rad2Deg-90, lookAtHeadingSpeed * slowAmount * Time.deltaTime);
		
		transform.eulerAngles = euler;
		lookAtEuler = euler;
	}

	/// <summary>
	/// Same easing as LookAtHeading but toward the player; reverseLookDirection turns the fish to
	/// face directly away.
	/// </summary>
	public void LookAtPlayer () {
		if (reverseLookDirection == false) {
			lookDir = (player.transform.position - transform.position).normalized;
		}
		else {
			lookDir = (transform.position - player.transform.position).normalized;
		}
		euler = transform.eulerAngles;
	
		euler.z = Mathf.LerpAngle(euler.z, Mathf.Atan2(lookDir.y,lookDir.x)*Mathf.Rad2Deg-90, lookAtPlayerSpeed * slowAmount * Time.deltaTime);
		
		transform.eulerAngles = euler;
		lookAtEuler = euler;
	}

	//direction from this AI to the given point, used by the physics movement
	public Vector3 PhysicsSeek (Vector3 target) {
		
		// Not normalised: the result grows with distance, so the thrust in UpdatePhysics is
		// stronger far from the target until the speed cap applies.
		return target - transform.position;
	}

	//applies the move direction with the acceleration and clamps to the max speed, both scaled by slowAmount
	public void UpdatePhysics () {
		// Adds moveDir·acceleration·slowAmount·deltaTime to the velocity, then caps its magnitude
		// at the product of the speed factors; max speed 2 with slow 0.7 and elite 1.1 caps the
		// fish at 1.54.
		rigidBody2D.velocity += moveDir * nonPathfindingAcceleration * slowAmount * Time.deltaTime;
		rigidBody2D.velocity = Vector2.ClampMagnitude(GetComponent<Rigidbody2D>().velocity, nonPathfindingMaxSpeed * harpoonSpeed * slowAmount * eliteSpeed * currentCollisionSpeed);
	}

	private void CheckForStatAdjustments () 
	{
		if (currentHealth <= 0) {
		}
	}

	private IEnumerator PlayDeath () 
	{
		Color fishColor = GetComponent<SpriteRenderer>().color;
		while (fishColor.a > 0) {
			yield return 0;
		}
		
	}
	

	//fades the minimap icon out after it was revealed
	private IEnumerator FadeMiniMapIcon () 
	{
		// The 0.1 s wait lets an older fade see breakMiniMapLoop and leave its loop before this
		// one clears the flag. The alpha then eases toward zero until it drops below 0.1 or a new
		// sonar hit interrupts.
		yield return new WaitForSeconds(0.1f);
		breakMiniMapLoop = false;
		Color color = miniMapIcon.GetComponent<Renderer>().material.color;
		Color end = new Color(color.r, color.g, color.b, 0);
		if (multipleMiniMapIconsIsTrue == false) {
			while (miniMapIcon.GetComponent<Renderer>().material.color.a >= 0.1f) {
				if (breakMiniMapLoop){
					break;
				}
				color = Color.Lerp(color, end, iconChangeSpeed * Time.deltaTime);
				
				miniMapIcon.GetComponent<Renderer>().material.color = color;
				yield return 0;
			}
	
		} else {
			while (miniMapIcon.GetComponent<Renderer>().material.color.a >= 0.1f) {
				if (breakMiniMapLoop){
					break;
				}
				color = Color.Lerp(color, end, iconChangeSpeed * Time.deltaTime);
				for (int i = 0; i <miniMapIcons.Count; i++){
						
					
					if (breakMiniMapLoop){
					break;
				}
					// Icons that have been destroyed, or that have lost their Renderer, are
					// dropped from both parallel lists.
					if (miniMapIcons[i] != null && miniMapIcons[i].GetComponent<Renderer>() != null){
					miniMapIcons[i].GetComponent<Renderer>().material.color = color;
					} 	else {
					miniMapIcons.Remove(miniMapIcons[i]);
					miniMapIconParents.Remove(miniMapIconParents[i]);
				}
				}
	
				yield return 0;
			}
		}
	}

	/// <summary>
	/// Scales the current speeds and their snapshots together, so later charge restores and
	/// berserker boosts keep the loss; 0.8 leaves every speed at 80%.
	/// </summary>
	public virtual void LostWeakPoint (float amountLost) 
	{
		maxSpeed *= amountLost;
		temporaryMaxSpeed *= amountLost;
		nonPathfindingAcceleration *= amountLost;
		nonPathfindingAccelerationTemp *= amountLost;
		nonPathfindingMaxSpeed *= amountLost;
		nonPathfindingMaxSpeedTemp *= amountLost;
		chargeMaxSpeed *= amountLost;
	}

	/// <summary>
	/// Standard counter-clockwise 2D rotation; (1,0) rotated by π/2 gives (0,1).
	/// </summary>
	public Vector2 RotateVector (Vector2 v, float radians) {
		Vector2 output = new Vector2
		{
			x = v.x * Mathf.Cos(radians) - v.y * Mathf.Sin(radians),
			y = v.x * Mathf.Sin(radians) + v.y * Mathf.Cos(radians)
		};
		return output;
	}

	//if a fish dies while being shot, the spear will drop it
	private IEnumerator ReleaseHarpoonOnDeath () 
	{
		// Started by OnDie after its StopAllCoroutines; after 1 s the player's harpoon is dropped
		// and any coroutines started since then are stopped.
		yield return new WaitForSeconds(1f);
		player.GetComponent<SpearManager>().DropHarpoon();
		StopAllCoroutines();
	}

	//plays at the end of the fish's death for things like dead floating and suck
	public virtual void DeathAnimation () 
	{
		// Once waitSecondToDie has run out, OnDie runs once and then the fade goes on until
		// deathTimer reaches deathTime. Drag is forced to 20 only when it is above zero.
		if(waitSecondToDie <= 0){
			if(!deathAnimationBegan){
				OnDie();
			}
			if (deathTimer < deathTime) {
				if (lookAtHeadingSpeed != 0){
					lookAtHeadingSpeed = 0;
				}
				if (lookAtPlayerSpeed != 0){
					lookAtPlayerSpeed = 0;
				}
				if (rigidBody2D.drag > 0){
					rigidBody2D.drag = 20;
				}
				if (nonPathfindingMaxSpeed > 0){
					nonPathfindingMaxSpeedTemp = 0;
					nonPathfindingMaxSpeed = 0;
				}
				deathTimer += Time.deltaTime * 1;
				float t = (deathTimer / deathTime);
				
				float power = 3.0f;
				if (power == 1){
					t = 1 - (1 - t) * (1 - t);
				}
				else {
					// With power 3 the curve is 1−(1−t)^6, so halfway through (t = 0.5) the shrink
					// and tint are already 98.4% done.
					t = 1 - Mathf.Pow(1 - t, power * 2);
				}
				//here we do a simple ease out where the fish shrinks and desaturates
				transform.localScale = Vector3.Lerp(startScale, endScale, t);
				for (int i = 0; i < spriteRenderers.Length; i++){
					if (spriteRenderers[i] != null){
						Color newColor = Color.Lerp(startSaturation, endSaturation, t);
						spriteRenderers[i].color = newColor;
					}
				}
				for (int i = 0; i < fishEyes.Length; i++){
					if (fishEyes[i] != null){	
						fishEyes[i].color = Color.Lerp(startEyeColor, endEyeColor, t);
					}
				}
				if (animator != null) {
					animator.speed = Mathf.Lerp(1f, 0f, t);
				}
				temporaryMaxSpeed = Mathf.Lerp(maxSpeed, 0f, t);
				// One second into the fade, every sprite moves to the Blurry layer.
				if (deathTimer > 1) {
					for (int i = 0; i < spriteRenderers.Length; i++){
				
					if (spriteRenderers[i] != null){
						spriteRenderers[i].gameObject.layer = LayerMask.NameToLayer("Blurry");
		
					}
				}
				}
				//we check for end of the time given by the dying sequence and setup the fish for how it should behave when making the corpse.
				if (deathTimer >= deathTime) {
					deathTimer = deathTime;
					if (animator != null) {
						animator.enabled = false;
					}
					
					if (!MultiTagsHelperMethods.HasTag(gameObject, "Boss")) {
						this.enabled = false;
					}

					ParticleSystem[] particleSystems = GetComponentsInChildren<ParticleSystem>();
					for (int i = 0; i < particleSystems.Length; i++) {
						particleSystems[i].enableEmission = false;
					}
				}
			
			}
		}
		waitSecondToDie -= Time.deltaTime * 1;
		harpoonSpeed = 0;
	}
	//things to do immediately after having 0 HP, as in death starts, however dying is the sinking to the ground
	public virtual void OnDie () 
	{
		// Fetches the renderers again so that elite overlay sprites created after Init are tinted
		// by the fade too.
		spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
		isFightingPlayer = false;
		if(isBoss){
			ScoreManager.hasWon = true;
			ScoreManager.EndGameScreenCall();
			ScoreManager.AdjustBossBonus(bossBounty);
		}
		// Minnows give no item drops.
		if (!isMinnow) {
			fishDrops.StartCoroutine ("RewardItems");
		}
		Animator[] animators = GetComponentsInChildren<Animator>();

		if (animators != null) {
			for (int i = 0; i < animators.Length; i++) {
				animators [i].speed += -animators [i].speed * 0.1f;
			}
		}

		deathTimer = 0;
		// Ordinary fish add to the kill bonus and elites to the elite bonus; bosses add to
		// neither, since their bounty goes to the boss bonus above.
		if (!isAnElite && !isBoss) {
			ScoreManager.AdjustEnemiesKilledBonus (spawnWeight);
		}
		else if (!isBoss) {
			ScoreManager.AdjustElitesKilledBonus (spawnWeight);
		}
		// Stops the elite spawn loops, poison ticks, slows and the icon fade; the harpoon release
		// is started after this so that it survives.
		StopAllCoroutines();
		if(playerController.isHarpooning)
			StartCoroutine("ReleaseHarpoonOnDeath");
		//turns off all colliders for the enemy
		Collider2D[] colliders = GetComponentsInChildren<Collider2D>();
		for (int i = 0; i < colliders.Length; i++){
			colliders[i].enabled = false;
		}
		miniMapIcon.gameObject.SetActive(false);
		if (multipleMiniMapIconsIsTrue){
			for (int i = 0; i < miniMapIcons.Count; i++){
				if (miniMapIcons[i] != null){
				miniMapIcons[i].gameObject.SetActive(false);
				}
			}
		}
		//spins the corpse in a random direction
		int randomInt = Random.Range(0, 100);
		if(randomInt > 50)
			rigidBody2D.AddTorque(Random.Range(100, 200));
		else
			rigidBody2D.AddTorque(Random.Range(-100, -200));
		rigidBody2D.angularDrag = 0.1f;
		rigidBody2D.drag = 20;
		lookAtHeadingSpeed = 0;
		lookAtPlayerSpeed = 0;
		deathAnimationBegan = true;
		ParticleSystem[] particleSystems = GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < particleSystems.Length; i++) {
			particleSystems[i].enableEmission = false;
		}
		// Moves every sprite 20 sorting steps back, so the corpse draws behind sprites it used to
		// overlap.
		for (int i = 0; i < spriteRenderers.Length; i++){
			spriteRenderers[i].sortingOrder -= 20;
		}
		isDead = true;
		// The key roll is 0 to 99 plus 2.25 per unit of spawnWeight, scaled by the level key
		// variation. && binds tighter than ||, so elites and the tutorial always drop a key; with
		// weight 2 and no variation, a roll of 88 gives 92.5 and drops one.
		float keyRandom = Random.Range(0, 100);
		keyRandom += spawnWeight*2.25f;
		keyRandom *= (1 + (Global.currentLevelData.KeyDropsVariation / 100));
		if(keyRandom >= 92 && !isMinnow || isAnElite || Application.loadedLevelName == "Tutorial"){
			AudioManager.Play(gameObject, "UI/Drops/KeyDrop");
			GameObject keyDrop = Instantiate(key, transform.position, transform.rotation) as GameObject;
			keyDrop.GetComponent<Rigidbody2D>().AddTorque(Random.Range(-800, 800));
			keyDrop.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.value, Random.value).normalized * Random.Range(-500, 500));
		}
	}
	/// <summary>
	/// When a sonar sweep touches the fish, its icon becomes opaque, any running fade is
	/// interrupted, and a new fade starts.
	/// </summary>
	private void OnTriggerEnter2D (Collider2D other) {
		
		
		if (MultiTagsHelperMethods.HasTag(other.gameObject, "SonarSweep")) {
			
			Color color = miniMapIcon.GetComponent<Renderer>().material.color;
			color.a = 1;
			breakMiniMapLoop = true;
			miniMapIcon.GetComponent<Renderer>().material.color = color;
			//places the miniMapIcon at the fish, then returns it to the minimap system

			miniMapIcon.transform.SetParent(transform);
			miniMapIcon.localPosition = new Vector2(miniMapIconOffsetX, miniMapIconOffsetY);
			miniMapIcon.transform.SetParent(miniMapIconParent);
			miniMapIcon.rotation = transform.rotation;
			StartCoroutine("FadeMiniMapIcon");
			if(multipleMiniMapIconsIsTrue){
				// For the extra icons, each one is parented back to its recorded parent and reset
				// to the parent's position and rotation. Entries whose parent or Renderer is gone
				// are removed from both lists, and i is stepped back so that the next entry is not
				// skipped.
				for (int i = 0; i <miniMapIcons.Count; i++){
					color.a = 1;
						breakMiniMapLoop = true;
					if (miniMapIcons[i] != null){
						if (miniMapIconParents[i] != null){
							miniMapIcons[i].transform.SetParent(miniMapIconParents[i].transform);
						} else {
							miniMapIcons.Remove(miniMapIcons[i]);
							miniMapIconParents.Remove(miniMapIconParents[i]);
							i--;
							continue;
						}
						if (miniMapIcons[i].GetComponent<Renderer>() != null){
						Color iconColor = miniMapIcons[i].GetComponent<Renderer>().material.color;
						miniMapIcons[i].GetComponent<Renderer>().material.color = iconColor;
					} else {
						miniMapIcons.Remove(miniMapIcons[i]);
						miniMapIconParents.Remove(miniMapIconParents[i]);
						i--;
						continue;
					}
						
						if (miniMapIcons[i] != null){
							miniMapIcons[i].localPosition = new Vector2(0, 0);
							miniMapIcons[i].transform.localScale = new Vector3(18, 18, 1);
							if (miniMapIconParents[i] != null){
								miniMapIcons[i].rotation = miniMapIconParents[i].transform.rotation;
							miniMapIcons[i].transform.SetParent(miniMapIconParents[i].transform);
						} else {
							miniMapIcons.Remove(miniMapIcons[i]);
							miniMapIconParents.Remove(miniMapIconParents[i]);
						}
					} else {
						miniMapIcons.Remove(miniMapIcons[i]);
						miniMapIconParents.Remove(miniMapIconParents[i]);
					}
					} else {
						miniMapIcons.Remove(miniMapIcons[i]);
						miniMapIconParents.Remove(miniMapIconParents[i]);
						i--;
					}
				}
			}
		}
	}
//all the elitemodifiers and fishspecific ones and all of the other supporting structures are below
	//Changes Elites from the basics
	public virtual void EliteModifiers () 
	{
		// Health becomes 1.5× plus 100, so 40 becomes 160; damage rises by 1.25×, projectile speed
		// by 1.1× and weak-point health by 1.5× plus 10.
		maxHealth = (maxHealth * 1.5f) + 100;
		eliteSpeed = 1.1f;
		tempHealth = maxHealth;
		currentHealth = maxHealth;
		fishDamage = fishDamage * 1.25f;
		projectileDamage = projectileDamage * 1.25f;
		projectileSpeed = projectileSpeed * 1.1f;
		WeakPoint[] weakPoints = GetComponentsInChildren<WeakPoint>();
		for (int i = 0; i < weakPoints.Length; i++){
			weakPoints[i].health = (weakPoints[i].health * 1.5f) + 10;
			weakPoints[i].additionalDamage = weakPoints[i].additionalDamage * 1.5f;
		}
		projectileDamage = projectileDamage * 1.25f;
		transform.localScale = transform.localScale * 1.4f; //40% bigger
		// The int overload returns 0, 1 or 2, which choose berserker, fire or frost.
		int eliteTypeRandom = Random.Range(0, 3);
		if (eliteTypeRandom == 0) {
			isBerserker = true;
		} else if (eliteTypeRandom == 1) {
			isFireEnchanted = true;
		} else if (eliteTypeRandom == 2) {
			isFrostEnchanted = true;
		} else if (eliteTypeRandom == 3) {
			isPoisonEnchanted = true;
		} else if (eliteTypeRandom == 4) {
			isEarthEnchanted = true;
		}
		// Every elite type adds, for each sprite on layer 11, a child copy of that sprite drawn
		// 100 sorting steps behind it with the type's material, and adds a suffix to the object
		// name.
		if (isFrostEnchanted) {
			FrostEnchanted();
		} else if (isBerserker) {
			//make em fast
			eliteSpeed = 1.25f;
			Material berserkerElite = Resources.Load("Materials/BerserkerElite") as Material;
			for (int i = 0; i < spriteRenderers.Length; i++){
				if (spriteRenderers[i].gameObject.layer == 11){
					
					GameObject newGO = new GameObject(spriteRenderers[i].gameObject.name + " BerserkerLayer" );
					newGO.transform.SetParent(spriteRenderers[i].transform);
					newGO.transform.localPosition = Vector3.zero;
					newGO.transform.localScale = new Vector3(1f,1f,1f);
					newGO.transform.rotation = spriteRenderers[i].transform.rotation;
					newGO.AddComponent<SpriteRenderer>();
					newGO.GetComponent<SpriteRenderer>().sprite = spriteRenderers[i].sprite;
					newGO.GetComponent<SpriteRenderer>().color = spriteRenderers[i].color;
					newGO.GetComponent<SpriteRenderer>().sortingOrder = spriteRenderers[i].sortingOrder - 100;
					newGO.GetComponent<SpriteRenderer>().material = berserkerElite;
				}
			}
			gameObject.name += " (Berserker)";
		} else if (isFireEnchanted) {
			FireEnchanted();
		}
		if(isEarthEnchanted){
			EarthEnchanted();
		}
	}
	
	//These are things for the specific elites called above
	public virtual void EarthEnchantedUpdate () 
	{

	}
	//Frost enchanted function
	public virtual void FrostEnchanted () 
	{
		// Also loads the prefab that FrostEnchantedUpdate drops.
		Material elite = Resources.Load("Materials/IceElite") as Material;
		for (int i = 0; i < spriteRenderers.Length; i++){
			if (spriteRenderers[i].gameObject.layer == 11){
				GameObject newGO = new GameObject(spriteRenderers[i].gameObject.name + " IceLayer" );
				newGO.transform.SetParent(spriteRenderers[i].transform);
				newGO.transform.localPosition = Vector3.zero;
				newGO.transform.localScale = new Vector3(1f,1f,1f);
				newGO.transform.rotation = spriteRenderers[i].transform.rotation;
				newGO.AddComponent<SpriteRenderer>();
				newGO.GetComponent<SpriteRenderer>().sprite = spriteRenderers[i].sprite;
				newGO.GetComponent<SpriteRenderer>().color = spriteRenderers[i].color;
				newGO.GetComponent<SpriteRenderer>().sortingOrder = spriteRenderers[i].sortingOrder - 100;
				newGO.GetComponent<SpriteRenderer>().material = elite;
			}

			


			
		}
		gameObject.name += " (Frost Enchanted)";
		frostEnchantment = Resources.Load("EliteFrost") as GameObject;

	}

	/// <summary>
	/// Called every living frame for frost elites. Each time the fish is more than 2 units from the
	/// last drop point, a new frost object is spawned; bosses get objects with twice the lifetime
	/// at 1.25× scale.
	/// </summary>
	public virtual void FrostEnchantedUpdate(){
		if(Vector2.Distance(transform.position, pointBehindAI) > 2){
			pointBehindAI = transform.position + (-transform.forward * 3);
			GameObject frostBuild = Instantiate(frostEnchantment,  pointBehindAI, transform.rotation) as GameObject;
			if(isBoss){
				frostBuild.GetComponent<FrostEnchantedBehavior>().lifeTime *= 2;
				frostBuild.transform.localScale *= 1.25f;
			}
		}
	}
	//fire enchanted function
	public virtual void FireEnchanted () 
	{
		// Adds the fire overlay sprites and starts the FireSpawn loop.
		Material elite = Resources.Load("Materials/FireElite") as Material;
		for (int i = 0; i < spriteRenderers.Length; i++){
			if (spriteRenderers[i].gameObject.layer == 11){
				GameObject newGO = new GameObject(spriteRenderers[i].gameObject.name + " FireLayer" );
				newGO.transform.SetParent(spriteRenderers[i].transform);
				newGO.transform.localPosition = Vector3.zero;
				newGO.transform.localScale = new Vector3(1f,1f,1f);
				newGO.transform.rotation = spriteRenderers[i].transform.rotation;
				newGO.AddComponent<SpriteRenderer>();
				newGO.GetComponent<SpriteRenderer>().sprite = spriteRenderers[i].sprite;
				newGO.GetComponent<SpriteRenderer>().color = spriteRenderers[i].color;
				newGO.GetComponent<SpriteRenderer>().sortingOrder = spriteRenderers[i].sortingOrder - 100;
				newGO.GetComponent<SpriteRenderer>().material = elite;
			}
		}
				gameObject.name += " (Fire Enchanted)";
		StartCoroutine("FireSpawn");
	}

	/// <summary>
	/// Renames the object and starts one poison fan.
	/// </summary>
	public virtual void PoisonEnchanted () 
	{
		gameObject.name += " (Poison Enchanted)";
		StartCoroutine("PoisonSpawn");
	}

	/// <summary>
	/// Renames the object and starts the EarthSpawn loop, which repeats itself.
	/// </summary>
	public virtual void EarthEnchanted () 
	{
		gameObject.name += " (Earth Enchanted)";
		StartCoroutine("EarthSpawn");
	}
	//runs the behavior of the fire elite and its attacks
	public virtual void FireEnchantedUpdate () 
	{

	}
//uses loaded prefabs and attack booleans to fire the attacks made for each. these have their own scripts for tweaks and controls
	IEnumerator FireSpawn () {
		// While isAttacking, spawns three fireball spawners 1.75 s apart and then waits 10 s, so
		// one cycle lasts 15.25 s. When not attacking, it checks again every second by restarting
		// itself until the fish is dead.
		Object fireBallSpawner = Resources.Load("FireballSpawnerEnemy");
		while (isAttacking) {
			yield return new WaitForSeconds(1.75f);
			GameObject fireballSpawnerOne = Instantiate(fireBallSpawner, transform.position, Quaternion.identity) as GameObject;
			Debug.Log(fireballSpawnerOne);
			fireballSpawnerOne.GetComponent<FireEnchantedBehavior>().targetFollow = gameObject;
			if(isBoss){
				fireballSpawnerOne.GetComponent<FireEnchantedBehavior>().isBoss = true;
			}
			yield return new WaitForSeconds(1.75f);
			GameObject fireballSpawnerTwo = Instantiate(fireBallSpawner, transform.position, Quaternion.identity) as GameObject;
			fireballSpawnerTwo.GetComponent<FireEnchantedBehavior>().targetFollow = gameObject;
			if(isBoss){
				fireballSpawnerTwo.GetComponent<FireEnchantedBehavior>().isBoss = true;
			}
			yield return new WaitForSeconds(1.75f);
			GameObject fireballSpawnerThree = Instantiate(fireBallSpawner, transform.position, Quaternion.identity) as GameObject;
			fireballSpawnerThree.GetComponent<FireEnchantedBehavior>().targetFollow = gameObject;
			if(isBoss){
				fireballSpawnerThree.GetComponent<FireEnchantedBehavior>().isBoss = true;
			}
			yield return new WaitForSeconds(10f);
		}
		yield return new WaitForSeconds(1);
		if (!isDead) {
			StartCoroutine("FireSpawn");
		}
	}

	/// <summary>
	/// Fires one fan of five poison spawners aimed at the player at 0, +0.3, +0.6, −0.3 and −0.6
	/// rad (about ±17° and ±34°).
	/// </summary>
	IEnumerator PoisonSpawn () {
		Object poisonSpawner = Resources.Load("PoisonSpawner");
		Vector3 originalPoisonDirection = (player.transform.position - transform.position).normalized;
		Vector3 poisonDirection = originalPoisonDirection;
		//heads on
		GameObject poison = Instantiate(poisonSpawner, transform.position, Quaternion.LookRotation(player.position, Vector3.up)) as GameObject;
		poison.GetComponent<PoisonEnchantedBehavior>().direction = originalPoisonDirection;
		//rotates by 0.3 radians twice
		poison = Instantiate(poisonSpawner, transform.position, Quaternion.LookRotation(player.position, Vector3.up)) as GameObject;
		poisonDirection = RotateVector(poisonDirection, 0.3f);
		poison.GetComponent<PoisonEnchantedBehavior>().direction = poisonDirection;
		poison = Instantiate(poisonSpawner, transform.position, Quaternion.LookRotation(player.position, Vector3.up)) as GameObject;
		poisonDirection = RotateVector(poisonDirection, 0.3f);
		poison.GetComponent<PoisonEnchantedBehavior>().direction = poisonDirection;
		//rotates by -0.3 radians twice from the original direction
		poisonDirection = originalPoisonDirection;
		poison = Instantiate(poisonSpawner, transform.position, Quaternion.LookRotation(player.position, Vector3.up)) as GameObject;
		poisonDirection = RotateVector(poisonDirection, -0.3f);
		poison.GetComponent<PoisonEnchantedBehavior>().direction = poisonDirection;
		poison = Instantiate(poisonSpawner, transform.position, Quaternion.LookRotation(player.position, Vector3.up)) as GameObject;
		poisonDirection = RotateVector(poisonDirection, -0.3f);
		poison.GetComponent<PoisonEnchantedBehavior>().direction = poisonDirection;
		yield return 0;
	}

	/// <summary>
	/// Every 8 s (1 s before and 7 s after), it drops three totems heading in random directions; a
	/// zero-length direction is replaced with the diagonal (1,1) normalised.
	/// </summary>
	IEnumerator EarthSpawn () {
		yield return new WaitForSeconds(1f);
		Object earthTotem = Resources.Load("EarthTotemPlaceholder");
		Vector3 dir = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f,1f)).normalized;
		Debug.Log(dir.magnitude);
		if (dir.magnitude == 0){
			dir = new Vector3(1f, 1f).normalized;
		}
		GameObject totem = Instantiate(earthTotem, transform.position, Quaternion.identity) as GameObject;
		totem.GetComponent<EarthEnchantedBehavior>().direction = dir;
		dir = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f,1f)).normalized;
		Debug.Log(dir.magnitude);
		if (dir.magnitude == 0){
			dir = new Vector3(1f, 1f).normalized;
		}
		totem = Instantiate(earthTotem, transform.position, Quaternion.identity) as GameObject;
		totem.GetComponent<EarthEnchantedBehavior>().direction = dir;
		dir = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f,1f)).normalized;
		Debug.Log(dir.magnitude);
		if (dir.magnitude == 0){
			dir = new Vector3(1f, 1f).normalized;
		}
		totem = Instantiate(earthTotem, transform.position, Quaternion.identity) as GameObject;
		totem.GetComponent<EarthEnchantedBehavior>().direction = dir;
		yield return new WaitForSeconds(7f);
		if (!isDead) {
			StartCoroutine("EarthSpawn");
		}
	}

	/// <summary>
	/// Runs every living frame. The damage checks make each stage fire once: at 60% health or less,
	/// damage goes to 1.5× and speeds to 1.2×, and at 30% or less, damage goes to 2× and speeds
	/// rise another 1.5×. One hit taking the fish from full to 25% fires both stages on consecutive
	/// frames, for 1.8× speed in total.
	/// </summary>
	public virtual void BerserkerElite () {
		eliteSpeed = 1.35f;
		if (currentHealth <= maxHealth * 0.6f && fishDamage < originalFishDamage * 1.3f) {
			fishDamage = originalFishDamage * 1.5f;
			nonPathfindingAcceleration = nonPathfindingAcceleration * 1.2f;
			nonPathfindingAccelerationTemp = nonPathfindingAcceleration;
			nonPathfindingMaxSpeed = nonPathfindingMaxSpeed * 1.2f;
			nonPathfindingMaxSpeedTemp = nonPathfindingMaxSpeed;
			maxSpeed = maxSpeed * 1.2f;
			temporaryMaxSpeed = temporaryMaxSpeed * 1.2f;
			StartCoroutine("GrowSize");

		}
		else if (currentHealth <= maxHealth * 0.3f && fishDamage < originalFishDamage * 1.6f) {
			eliteSpeed = 1.5f;
			fishDamage = originalFishDamage * 2f;
			//factors in second increase
			nonPathfindingAcceleration = nonPathfindingAcceleration * 1.5f;
			nonPathfindingAccelerationTemp = nonPathfindingAcceleration;
			nonPathfindingMaxSpeed = nonPathfindingMaxSpeed * 1.5f;
			nonPathfindingMaxSpeedTemp = nonPathfindingMaxSpeed;
			maxSpeed = maxSpeed * 1.5f;
			temporaryMaxSpeed = temporaryMaxSpeed * 1.5f;
			StartCoroutine("GrowSize");
		}
	}

	/// <summary>
	/// Ten 1% steps, 0.1 s apart, grow the fish by about 10.5% over one second; each berserker
	/// stage adds one such growth.
	/// </summary>
	IEnumerator GrowSize () {
		int counter = 0;
		while (counter < 10) {
			transform.localScale = transform.localScale * 1.01f;
			yield return new WaitForSeconds(0.1f);
			counter++;
		}
	}

	/// <summary>
	/// Turns on every sprite and collider passed in; both arrays must be non-null.
	/// </summary>
	public void EnableSpritesAndColliders (SpriteRenderer[] sprites, Collider2D[] colliders) 
	{
		for (int i = 0; i < sprites.Length; i++) {
			sprites[i].enabled = true;
		}
		for (int i = 0; i < colliders.Length; i++) {
			colliders[i].enabled = true;
		}
	}
	
	//End elite stuffs

	//Applies damage to the fish or its weak point and shows the floating damage text
	public void RecieveDamage (float damage, GameObject victim, GameObject other) {
		// If there is no other object, the damage text is anchored to this fish. The text is
		// spawned under GameCanvas at the screen point of its anchor. Weak points lose health on
		// their WeakPoint component, and other victims lose it on their own BasePathFindingAI, so
		// victims that are not weak points need that component. Lethal hits show Harpoon! or Dead!
		// in place of the number.
		if (other == null) {
			other = gameObject;
		}
		GameObject obj = Instantiate(damageText, RectTransformUtility.WorldToScreenPoint(Camera.main, transform.position), Quaternion.identity) as GameObject;
		obj.transform.SetParent(GameObject.Find("GameCanvas").transform, false);
		obj.GetComponent<DestroyOnTime>().hitTarget = other.transform;
		obj.transform.position = RectTransformUtility.WorldToScreenPoint(Camera.main, other.transform.position);
		if (!MultiTagsHelperMethods.HasTag(victim, "WeakPoint")) {
			if (victim.GetComponent<BasePathFindingAI>() != null) {
				
				victim.GetComponent<BasePathFindingAI>().currentHealth -= damage;
				if (victim.GetComponent<BasePathFindingAI>().currentHealth <= 0) {
					damage = 0;
				}
			}
		} else if (MultiTagsHelperMethods.HasTag(victim, "WeakPoint")) {
			victim.GetComponent<WeakPoint>().health -= damage;
			if (victim.GetComponent<WeakPoint>().health <= 0) {
				damage = 0;
			}
		}
		if (MultiTagsHelperMethods.HasTag(victim, "WeakPoint") && victim.GetComponent<WeakPoint>().health <= 0) {
			obj.GetComponent<Text>().color = new Color(1, 0.6f, 0, 1);
			obj.GetComponent<Text>().fontSize = 17;
			obj.GetComponent<Text>().text = "Harpoon!";
		} else if (MultiTagsHelperMethods.HasTag(victim, "WeakPoint") && victim.GetComponent<WeakPoint>().health > 0) {
			obj.GetComponent<Text>().color = new Color(1, 0.3f, 0.3f, 1);
			obj.GetComponent<Text>().fontSize = 25;
			obj.GetComponent<Text>().text = damage.ToString();
		}
		if (!MultiTagsHelperMethods.HasTag(victim, "WeakPoint")) {
			if (victim.GetComponent<BasePathFindingAI>().currentHealth <= 0) {
				obj.GetComponent<Text>().color = new Color(1, 0.3f, 0.3f, 1);
				obj.GetComponent<Text>().fontSize = 17;
				obj.GetComponent<Text>().text = "Dead!";
			} else {
				obj.GetComponent<Text>().color = new Color(1, 0.3f, 0.3f, 1);
				obj.GetComponent<Text>().fontSize = 25;
				obj.GetComponent<Text>().text = damage.ToString();
			}
		}
	}
}
