/*
 * Ship rune that adds 0.4 to the player's boost modifier while equipped and removes it when
 * unequipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoostPower3 : BaseShipRune {
	float boosterIncrease = .4f;
	public override void Init() {
		base.Init();
	}

	public override void OnEquip() {
		base.OnEquip();
		playerController.boostModifier += boosterIncrease;
	}

	public override void OnUnequip() {
		base.OnUnequip();
		playerController.boostModifier -= boosterIncrease;
	}
}
