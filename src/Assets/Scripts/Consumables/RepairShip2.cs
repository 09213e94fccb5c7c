/*
 * Rare consumable that instantly restores 50 health on use, capped at the player's maximum.
 */
using UnityEngine;
using UnityEngine.UI;

public class RepairShip2 : BaseConsumable {
	public int amountHealed = 50;

	public override void Init() {
		base.Init();
		quality = "Rare";
		consumableType = ConsumableType.RepairShip2;
		itemParticles = Resources.Load("ParticleEffects/Consumables/RepairParticlesLoad") as GameObject;
	}

	public override void OnUse() {
		base.OnUse();
		// Health may briefly pass the maximum before the clamp: 70 of 100 plus 50 gives 120, which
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
