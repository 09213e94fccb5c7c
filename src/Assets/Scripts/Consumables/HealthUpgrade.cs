/*
 * Epic consumable that permanently raises maximum health by 10 and heals 10 when used.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthUpgrade : BaseConsumable {
	public override void Init() {
		base.Init();
		quality = "Epic";
		consumableType = ConsumableType.HealthUpgrade;
	}

	public override void OnUse() {
		base.OnUse();
		// Both values rise by the same amount, so health never ends above the maximum: 80 of 100
		// becomes 90 of 110.
		playerController.maxHealth += 10f;
		playerController.health += 10f;
	}

	public override void UpdateConsumable() {
		base.UpdateConsumable();
	}

	public override void EndConsumableEffects() {
		base.EndConsumableEffects();
	}
}
