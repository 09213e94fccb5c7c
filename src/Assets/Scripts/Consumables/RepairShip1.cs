/*
 * Uncommon consumable that instantly restores 25 health on use, capped at the player's maximum.
 */
using UnityEngine;
using UnityEngine.UI;

public class RepairShip1 : BaseConsumable {
	public int amountHealed = 25;

	public override void Init() {
		base.Init();
		quality = "Uncommon";
		consumableType = ConsumableType.RepairShip1;
		itemParticles = Resources.Load("ParticleEffects/Consumables/RepairParticlesLoad") as GameObject;
	}

	public override void OnUse() {
		base.OnUse();
		// Health may briefly pass the maximum before the clamp: 90 of 100 plus 25 gives 115, which
		// is cut to 100.
		playerController.health += amountHealed;
		if (playerController.health > playerController.maxHealth) {
			playerController.health = playerController.maxHealth;
		}
	}

	public override void UpdateConsumable() {
		base.UpdateConsumable();
	}

	public override void EndConsumableEffects() {
		base.EndConsumableEffects();
	}
}
