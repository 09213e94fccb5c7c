/*
 * Epic consumable that instantly restores 100 health on use, capped at the player's maximum.
 */
using UnityEngine;
using UnityEngine.UI;

public class RepairShip3 : BaseConsumable {
	public int amountHealed = 100;

	public override void Init() {
		base.Init();
		quality = "Epic";
		consumableType = ConsumableType.RepairShip3;
		itemParticles = Resources.Load("ParticleEffects/Consumables/RepairParticlesLoad") as GameObject;
	}

	public override void OnUse() {
		base.OnUse();
		// Health may briefly pass the maximum before the clamp: 40 of 100 plus 100 gives 140,
		// which is cut to 100.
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
