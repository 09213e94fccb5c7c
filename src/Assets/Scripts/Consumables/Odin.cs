/*
 * Legendary consumable that sets the player's damage reduction to 1 for ten seconds and sets it to
 * zero when its effects end.
 */
using UnityEngine;
using UnityEngine.UI;

public class Odin : BaseConsumable {
	public float damageReductionAmountByPercentage = 1f;

	public override void Init() {
		base.Init();
		quality = "Legendary";
	}

	public override void OnUse() {
		base.OnUse();
		damageReductionModifier = damageReductionAmountByPercentage;
		playerController.damageReduction = damageReductionModifier;
		consumableDuration = 10f;
	}

	public override void UpdateConsumable() {
		base.UpdateConsumable();
	}

	public override void EndConsumableEffects() {
		// This resets to 0, not to a value saved before use.
		playerController.damageReduction = 0f;
		base.EndConsumableEffects();
	}
}
