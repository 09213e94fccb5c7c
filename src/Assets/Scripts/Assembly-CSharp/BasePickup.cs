/*
 * Declares the rune, consumable and quality enums used to tag pickups, and a base component that
 * pickup scripts build on. Unity calls Start once, which runs Init to find the player object, its
 * PlayerController and SpearManager, and the Inventory on the game canvas. Update then calls
 * UpdateBehavior every frame. Subclasses override Init, UpdateBehavior and OnPickup, so an
 * override of Init has to call the base version to get these references filled in.
 */
using UnityEngine;


public enum ShipRuneType {
	None,
	Armor,
	AttackSpeed,
	Size,
	Boost
	,BloodBoost,
	BoostCooldown1,
	BoostCooldown2,
	BoostCooldown3,
	Fireball1,
	GuardianAngel,
	HealthRune1,
	HealthRune2,
	HealthRune3,
	IceTrail1,
	IceTrail2,
	IceTrail3,
	InterGalacticLaser1,
	RuneOfTravel,
	SpeedRune1,
	SpeedRune2,
	SpeedRune3,
	/// <summary>
	/// Alias of None, so it equals 0, the value an unset field of this enum holds; the other two
	/// enums end with the same kind of alias.
	/// </summary>
	ShipRuneNull = None
}

public enum SpearRuneType {
	None,
	AttackBoost,
	Bleed,
	Stun,
	Shield
	,AttackSpeedRune1,
	AttackSpeedRune2,
	AttackSpeedRune3,
	BigSpearRune,
	BloodSpear1,
	CritShotRune1,
	CritShotRune2,
	CritShotRune3,
	DamageRune1,
	DamageRune2,
	DamageRune3,
	FireRune1,
	FireRune2,
	FireRune3,
	FlameTrailRune,
	GrievousWounds1,
	HeatSeekerRune,
	HoldHerSteady1,
	IceRune1,
	IceRune2,
	IceRune3,
	KnockBackRune1,
	KnockBackRune2,
	KnockBackRune3,
	PoisonRune1,
	PoisonRune2,
	PoisonRune3,
	SniperShotRune1,
	SplitShotRune3,
	SpearRuneNull = None
}

public enum ConsumableType {
	None, 
	Potion,
	RestoreHealth,
	SpeedBoost,
	Radar,
	BullBoat,
	Key
	,AthenasWhisper,
	AttackSpeed1,
	AttackSpeed2,
	AttackSpeed3,
	BerserkerPotion,
	Bombs1,
	Bombs2,
	Bombs3,
	Bombs4,
	DamageReduction1,
	DamageReduction2,
	DamageReduction3,
	DamageUpgrade,
	HealthUpgrade,
	ManisWatch,
	Mjolnir,
	RepairProbe1,
	RepairProbe2,
	RepairProbe3,
	RepairShip1,
	RepairShip2,
	RepairShip3,
	Steroids1,
	Warp,
	ConsumableNull = None
}

public enum ItemQuality {
	Common,
	Uncommon,
	Rare,
	Epic,
	Legendary
}

public class BasePickup : MonoBehaviour {

	[HideInInspector]
	public bool canBePickedUp = true;

	public ShipRuneType shipRuneType;
	public SpearRuneType spearRuneType;
	public ConsumableType consumableType;

	[Multiline]
	public string itemDescription;

	//Shared use
	[HideInInspector]
	public PlayerController playerController;

	[HideInInspector]
	public GameObject player;

	[HideInInspector]
	public Transform playerTransform;

	[HideInInspector]
	public Inventory inventory;

	[HideInInspector]
	public int inventoryPosition;

	public ItemQuality itemQuality;

	[HideInInspector]
	public SpearManager spearManager;

	[HideInInspector]
	public SpearProjectile spearProjectile;

	[HideInInspector]
	public float pickUpTimer;

	[HideInInspector]
	public bool pushThis;

	[HideInInspector]
	public float pushForce = 400;

	[HideInInspector]
	public float cost;

	[HideInInspector]
	public int shopPosition;

	// Use this for initialization
	public virtual void Start () {
		Init ();
	}
	
	// Update is called once per frame
	public virtual void Update () {
		UpdateBehavior ();
	}

	public virtual void Init () {
		// Both lookups go by exact object name. If no "Player" or "GameCanvas" object exists, the
		// matching references stay null, so code that uses them must allow for that.
		if (GameObject.Find ("Player") != null) {
			player = GameObject.Find ("Player");
			playerController = player.GetComponent<PlayerController> ();
			spearManager = player.GetComponent<SpearManager> ();
			playerTransform = player.transform;

		}

		if (GameObject.Find ("GameCanvas") != null) {
			inventory = GameObject.Find ("GameCanvas").GetComponent<Inventory> ();
		}
	}

	public virtual void OnPickup () {
		
	}

	/// <summary>
	/// Empty hook that Update calls every frame; subclasses put per-frame logic here instead of
	/// overriding Update.
	/// </summary>
	public virtual void UpdateBehavior () {

	}
}
