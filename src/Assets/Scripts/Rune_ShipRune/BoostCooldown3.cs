/*
 * Ship rune that scales both boost cooldown values by 0.5 while equipped. Unequipping divides by
 * the same factor, so 10 seconds becomes 5 and then returns to 10.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoostCooldown3 : BaseShipRune {
	float boostReductionAmount = .5f;
	public override void Init() {
		base.Init();
		shipRuneType = ShipRuneType.BoostCooldown3;
	}

	public override void OnEquip() {
		base.OnEquip();
		playerController.boostCooldown *= boostReductionAmount;
		playerController.tempBoostCooldown *= boostReductionAmount;
	}

	public override void OnUnequip() {
		base.OnUnequip();
		playerController.boostCooldown /= boostReductionAmount;
		playerController.tempBoostCooldown /= boostReductionAmount;
	}
}
