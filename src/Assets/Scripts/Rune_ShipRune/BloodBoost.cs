/*
 * Ship rune that sets the player's blood-boost flag while equipped and clears it when unequipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class BloodBoost : BaseShipRune {
	public override void Init() {
		base.Init();
		shipRuneType = ShipRuneType.BloodBoost;
	}

	public override void OnEquip() {
		base.OnEquip();
		playerController.isBloodBoosting = true;
	}

	public override void OnUnequip() {
		base.OnUnequip();
		playerController.isBloodBoosting = false;
	}
}
