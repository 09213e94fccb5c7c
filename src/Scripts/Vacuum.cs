/*
 * Pulls pickups that stay inside this object's 2D trigger toward its centre and collects them once
 * they come within 0.5 units. Credits and keys are added straight to the player's counters. Health
 * pickups run their own pickup logic. Runes and consumables go first to a free equip or belt slot,
 * and otherwise into the first empty inventory slot as a GUI prefab loaded from Resources. Start
 * must run before any trigger callback, because the collection code uses the inventory, player
 * controller and spear manager it caches.
 */
using UnityEngine;
using UnityEngine.UI;

public class Vacuum : MonoBehaviour
{

	/// <summary>
	/// Only colliders carrying one of these tags are handled, and each tag of a collider that
	/// matches is processed in turn.
	/// </summary>
	public string[] targetTags;
	Inventory inventory;

	public Transform items;
	PlayerController playerController;
	/// <summary>
	/// Each of these fields holds the result of the last equip or belt attempt and decides whether
	/// the inventory fallback is skipped.
	/// </summary>
	bool inBelt = false;
	bool inWeaponSlot = false;
	bool inBoatSlot = false;
	SpearManager spearManager;

	/// <summary>
	/// Scales the pull: credits get suctionPower / distance * 50 and other pickups get suctionPower
	/// / distance, both per second of frame time.
	/// </summary>
	public float suctionPower = 1;
	/// <summary>
	/// Upper bound on a pulled pickup's speed after each frame's update.
	/// </summary>
	float maxSuction = 15;

	public System.Collections.Generic.List<GameObject> savedItems = new  System.Collections.Generic.List<GameObject>(); 
	/// <summary>
	/// Resource paths that Generate registers on this object and that are later played by the same
	/// path string.
	/// </summary>
	string[] sfx = {"UI/Misc/EquipRune", "UI/Misc/SelectItem"};

	// Use this for initialization
	void Start ()
	{
		// All three lookups run once, so the canvas-tagged Inventory and the object named Player
		// must exist when this object starts.
		inventory = MultiTags.FindWithMultiTag ("Canvas").GetComponent<Inventory> ();
		playerController = GameObject.Find ("Player").GetComponent<PlayerController> ();
		spearManager = playerController.GetComponent<SpearManager>();
		 
		AudioManager.Generate (gameObject, sfx, true);
	}


	void Update ()
	{
	}

	void OnTriggerExit2D (Collider2D collider)
	{
		// Stops a pickup that leaves the trigger so the velocity built up by suction doesn't keep
		// it drifting away.
		if (collider.gameObject.HasTag ("WeaponRune") || collider.gameObject.HasTag ("BoatRune") || 
		    collider.gameObject.HasTag ("HealthIncrease") || collider.gameObject.HasTag ("Consumables")) {
			Rigidbody2D rb = collider.gameObject.GetComponent<Rigidbody2D> ();
			rb.velocity = Vector2.zero;
		} 
		
	}

	void OnTriggerStay2D (Collider2D collider)
	{
		//this for loop + if statement is super weird but it seems to work so dont question it
		for (int i = 0; i < targetTags.Length; i++) {
			if (collider.gameObject.HasTag (targetTags [i])) {
				if (collider.gameObject.HasTag ("Credit")) {
					Rigidbody2D rb = collider.gameObject.GetComponent<Rigidbody2D> ();
					// Credits and other pickups each compute their own distance, so an object can
					// only be pulled by one branch per tag.
					float distance = Vector2.Distance (transform.position, collider.gameObject.transform.position);
					
					//WITHIN RANGE
					if (distance > 0.5f) {
						// The velocity is replaced each frame rather than added to: with
						// suctionPower 1, distance 2 and deltaTime 0.02 the intensity is 25 and
						// the speed 0.5, clamped to maxSuction.
						float suctionIntensity = (suctionPower / distance) * 50;
						Vector2 direction = transform.position - collider.gameObject.transform.position;
						direction = direction.normalized;
						
						rb.velocity = direction * suctionIntensity * Time.deltaTime;
						rb.velocity = Vector2.ClampMagnitude (rb.velocity, maxSuction);
					}
						//OUTSIDE OF RANGE
					else {
						// Anything in this branch without a Credit component is treated as a key,
						// and its value goes to the player's key count instead.
						if (collider.gameObject.GetComponent<Credit> () != null) {
							playerController.credits += collider.gameObject.GetComponent<Credit> ().value;
						} else {
							playerController.keys += collider.gameObject.GetComponent<Key> ().value;
						}
						Destroy (collider.gameObject);
					}
				} 

				// Pickups whose BasePickup has canBePickedUp off are ignored entirely, neither
				// pulled nor collected.
				if ((collider.gameObject.HasTag ("WeaponRune") || collider.gameObject.HasTag ("BoatRune") ||
				    collider.gameObject.HasTag ("HealthIncrease") || collider.gameObject.HasTag ("Consumables")) &&
				    collider.GetComponent<BasePickup> ().canBePickedUp == true) {
					Rigidbody2D rb = collider.gameObject.GetComponent<Rigidbody2D> ();
					float distance = Vector2.Distance (transform.position, collider.gameObject.transform.position);
					
					//WITHIN RANGE
					if (distance > 0.5f) {
						float suctionIntensity = (suctionPower / distance);
						Vector2 direction = transform.position - collider.gameObject.transform.position;
						direction = direction.normalized;
						
						// Unlike credits, velocity accumulates here: with suctionPower 1, distance
						// 1 and deltaTime 0.02 each frame adds 0.02 toward the centre, so speed
						// grows until clamped at 15.
						rb.velocity += direction * suctionIntensity * Time.deltaTime;
						rb.velocity = Vector2.ClampMagnitude (rb.velocity, maxSuction);
					}
						//OUTSIDE OF RANGE
					else {
						//For Health
						
						
						if (collider.gameObject.HasTag ("HealthIncrease")) {
							// Health pickups apply themselves through OnPickup and need no slot,
							// and the break leaves the targetTags loop at once.
							collider.gameObject.GetComponent<BasePickup> ().OnPickup ();
							Destroy (collider.gameObject);
							break;
						}
						
						// The pickup is only consumed after an inventory slot tagged Empty is
						// found, even when it ends up equipped or belted. If every slot is full,
						// nothing is destroyed and the pickup just stops at the centre.
						for (int j = 0; j < inventory.inventoryArray.Length; j++) {
							if (inventory.inventoryArray [j].HasTag ("Empty")) {
								if (targetTags [i] == "WeaponRune") {
									// Direct equipping is skipped in the Tutorial level, so
									// inWeaponSlot keeps its previous value there.
									if (Application.loadedLevelName != "Tutorial") {
										inWeaponSlot = WeaponEquip (collider);
									}
									
									if (!inWeaponSlot) {
										GameObject nR = Instantiate (Resources.Load ("GUIPrefab/SpearRunes/" + 
										                                             collider.gameObject.GetComponent<BasePickup> ().spearRuneType.ToString ()), 
										                                             inventory.inventoryArray [j].GetComponent<RectTransform> ().position, Quaternion.identity) as GameObject;
										nR.transform.parent = inventory.inventoryArray [j].transform;
										nR.transform.localScale = new Vector3 (1, 1, 1);
										nR.GetComponent<BasePickup> ().inventoryPosition = j;
										inventory.inventoryArray [j].RemoveTag ("Empty");
										inventory.inventoryArray [j].AddTag ("Full");
										inventory.savedItems.Add (nR);
									}
								} else if (targetTags [i] == "BoatRune") {
									if (Application.loadedLevelName != "Tutorial") {
										inBoatSlot = BoatEquip (collider);
									}
									
									if (!inBoatSlot) {
										GameObject nR = Instantiate (Resources.Load ("GUIPrefab/ShipRunes/" + 
										                                             collider.gameObject.GetComponent<BasePickup> ().shipRuneType.ToString ()), 
										                                             inventory.inventoryArray [j].GetComponent<RectTransform> ().position, Quaternion.identity) as GameObject; 
										nR.transform.parent = inventory.inventoryArray [j].transform;
										nR.transform.localScale = new Vector3 (1, 1, 1);
										nR.GetComponent<BasePickup> ().inventoryPosition = j;
										inventory.inventoryArray [j].RemoveTag ("Empty");
										inventory.inventoryArray [j].AddTag ("Full");
										inventory.savedItems.Add (nR);
									}
								} else if (targetTags [i] == "Consumables") {
									// The belts are tried first, and the inventory copy is made
									// only when both belts are full.
									inBelt = ConsumablePickup (collider);
									if (!inBelt) {
										GameObject nR = Instantiate (Resources.Load ("GUIPrefab/Consumables/" + 
										                                             collider.gameObject.GetComponent<BasePickup> ().consumableType.ToString ()), 
										                                             inventory.inventoryArray [j].GetComponent<RectTransform> ().position, Quaternion.identity) as GameObject; 
										nR.transform.parent = inventory.inventoryArray [j].transform;
										nR.transform.localScale = new Vector3 (1, 1, 1);
										nR.GetComponent<BasePickup> ().inventoryPosition = j;
										inventory.inventoryArray [j].RemoveTag ("Empty");
										inventory.inventoryArray [j].AddTag ("Full");
										inventory.savedItems.Add (nR);
									}
								}
								
								// The world pickup is removed after any of the three routes, and
								// the break keeps it from filling a second empty slot.
								Destroy (collider.gameObject);
								break;
							}
						}
						// Zeroed so a pickup that could not be stored sits still instead of
						// overshooting the centre.
						rb.velocity = Vector2.zero;
					}
				}
			}
		}
	}

	/// <summary>
	/// Puts a GUI copy of the consumable into the first free belt position. It checks belt one then
	/// belt two at each index, so the fill order is one[0], two[0], one[1], two[1] and so on. It
	/// returns true once one is placed and false when all eight positions are taken. The local
	/// inBelt shadows the field of the same name.
	/// </summary>
	bool ConsumablePickup (Collider2D collider)
	{
		bool inBelt = false;
		
		for (int j = 0; j < 4; j++) {
			if (inventory.beltOne [j] == null) {
				AudioManager.Play(gameObject, "UI/Misc/SelectItem");
				GameObject nC = Instantiate (Resources.Load ("GUIPrefab/Consumables/" + 
			                                             collider.gameObject.GetComponent<BaseConsumable> ().consumableType.ToString ()),  
			                                             inventory.beltOnePositions [j].position, Quaternion.identity) as GameObject;
				// The parent is the child of the belt's item container named after the index, for
				// example "2" for j = 2.
				nC.transform.parent = inventory.beltOneItems.FindChild (j.ToString ());
				nC.transform.parent.gameObject.AddTag ("Full");
				nC.GetComponent<BaseConsumable> ().whichBelt = 1;
				nC.GetComponent<BaseConsumable> ().beltPosition = j + 1;
				// The first belt position shows its item larger, at 0.9, and the other three at
				// 0.6. beltPosition stores the index plus one.
				if (j == 0) {
					nC.transform.localScale = new Vector3 (0.9f, 0.9f, 0.9f);
				} else {
					nC.transform.localScale = new Vector3 (0.6f, 0.6f, 0.6f);
				}
				inventory.beltOne [j] = nC;
				inBelt = true;
				inventory.savedItems.Add (nC);
				Destroy (collider.gameObject);
				return inBelt;
			} else if (inventory.beltTwo [j] == null) {
				GameObject nC = Instantiate (Resources.Load ("GUIPrefab/Consumables/" + 
			                                             collider.gameObject.GetComponent<BaseConsumable> ().consumableType.ToString ()), 
			                                             inventory.beltTwoPositions [j].position, Quaternion.identity) as GameObject;
				nC.transform.parent = inventory.beltTwoItems.FindChild (j.ToString ());
				nC.transform.parent.gameObject.AddTag ("Full");
				nC.GetComponent<BaseConsumable> ().whichBelt = 2;
				nC.GetComponent<BaseConsumable> ().beltPosition = j + 1;
				if (j == 0) {
					nC.transform.localScale = new Vector3 (0.9f, 0.9f, 0.9f);
				} else {
					nC.transform.localScale = new Vector3 (0.6f, 0.6f, 0.6f);
				}
				inventory.beltTwo [j] = nC;
				inBelt = true;
				inventory.savedItems.Add (nC);
				Destroy (collider.gameObject);
				return inBelt;				
			}
		}
		return false;
	}
	
	/// <summary>
	/// Equips the spear rune into the first of four weapon slots that has no children. It returns
	/// false without changes when all four are occupied.
	/// </summary>
	bool WeaponEquip (Collider2D collider)
	{
		
		for (int j = 0; j < 4; j++) {
			if (inventory.weaponArray [j].transform.childCount == 0) {
				AudioManager.Play(gameObject, "UI/Misc/EquipRune");
				GameObject nR = Instantiate (Resources.Load ("GUIPrefab/SpearRunes/" + 
				                                             collider.gameObject.GetComponent<BasePickup> ().spearRuneType.ToString ()), 
				                                             inventory.weaponArray [j].GetComponent<RectTransform> ().position, Quaternion.identity) as GameObject; 
				nR.transform.parent = inventory.weaponArray [j].transform;
				nR.transform.localScale = new Vector3 (1, 1, 1);
				// currentlySelectedRune is set before EquipWeaponRune is called on the slot, and
				// the rune is given the spear manager before OnEquip runs.
				inventory.currentlySelectedRune = nR.GetComponent<BaseRune> ();
				inventory.EquipWeaponRune (inventory.weaponArray [j]);
				inventory.weaponArray [j].RemoveTag ("Empty");
				inventory.weaponArray [j].AddTag ("Full");
			
				nR.GetComponent<BaseRune> ().spearManager = spearManager;
				nR.GetComponent<BaseRune> ().OnEquip ();
				spearManager.rune [j] = nR.GetComponent<BaseRune> ();
				inventory.savedItems.Add (nR);
				return true;
			} 
		}
		return false;
		
	}
	
	/// <summary>
	/// Equips a ship rune into the first of four childless ship slots, calling Init before OnEquip.
	/// It returns false when all are occupied.
	/// </summary>
	bool BoatEquip (Collider2D collider)
	{
		for (int j = 0; j < 4; j++) {
			if (inventory.shipArray [j].transform.childCount == 0) {
				AudioManager.Play(gameObject, "UI/Misc/EquipRune");
				GameObject nR = Instantiate (Resources.Load ("GUIPrefab/ShipRunes/" + 
				                                             collider.gameObject.GetComponent<BasePickup> ().shipRuneType.ToString ()), 
				                                             inventory.shipArray [j].GetComponent<RectTransform> ().position, Quaternion.identity) as GameObject; 
				nR.transform.parent = inventory.shipArray [j].transform;
				nR.transform.localScale = new Vector3 (1, 1, 1);
				inventory.currentlySelectedRune = nR.GetComponent<BaseRune> ();
				inventory.EquipBoatRunes (inventory.shipArray [j]);
				inventory.shipArray [j].RemoveTag ("Empty");
				inventory.shipArray [j].AddTag ("Full");
			
				nR.GetComponent<BaseShipRune> ().Init ();
				nR.GetComponent<BaseShipRune> ().OnEquip ();
			
				// Slots map to the player's ship rune array in reverse, slot j going to index 3 -
				// j, so slot 0 fills shipRunes[3].
				if (j == 3) {
					playerController.shipRunes [0] = nR.GetComponent<BaseShipRune> ();
				} else if (j == 2) {
					playerController.shipRunes [1] = nR.GetComponent<BaseShipRune> ();
				} else if (j == 1) {
					playerController.shipRunes [2] = nR.GetComponent<BaseShipRune> ();
				} else if (j == 0) {
					playerController.shipRunes [3] = nR.GetComponent<BaseShipRune> ();
				}
				inventory.savedItems.Add (nR);
				return true;
			} 
		}
		return false;
	}
}
