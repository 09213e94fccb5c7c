using UnityEngine;


public enum ShipRuneType {
	None,
	Armor,
	AttackSpeed,
	Size,
	Boost
}

public enum SpearRuneType {
	None,
	AttackBoost,
	Bleed,
	Stun,
	Shield
}

public enum ConsumableType {
	None, 
	Potion,
	RestoreHealth,
	SpeedBoost,
	Radar,
	BullBoat,
	Key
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

	public virtual void UpdateBehavior () {

	}
}
