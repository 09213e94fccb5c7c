/*
 * Base for ship runes: while a rune is equipped, Update calls UpdateBoatRune each frame for
 * subclasses to extend. After OnDrop, the rune is pushed once in a random direction. It becomes
 * collectible again once 2.5 seconds have built up with the inventory closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseShipRune : BasePickup {
	[HideInInspector]
	public bool boatRuneEquipped = false;

	void Start () {
		base.Start();
	}
	
	void Update () {
		if (boatRuneEquipped) {
			UpdateBoatRune();
		}
		if (!canBePickedUp && !inventory.inventoryIsOpen) {
			pickUpTimer += Time.deltaTime * 1f;
			if (pushThis) {
				Debug.Log("Pushing this");
				// The direction is normalized, so only pushForce sets the strength of the push.
				GetComponent<Rigidbody2D>().AddForce((new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f)).normalized) * pushForce);
				pushThis = false;
			}
			if (pickUpTimer >= 2.5f) {
				canBePickedUp = true;
			}
		}
	}

	public virtual void UpdateBoatRune() {

	}

	public virtual void Reset() {

	}

	public override void Init() {
		base.Init();
	}

	public virtual void OnEquip() {
		boatRuneEquipped = true;
	}

	public virtual void OnUnequip() {
		boatRuneEquipped = false;
	}

	public virtual void OnDrop() {
		canBePickedUp = false;
		pushThis = true;
	}
}
