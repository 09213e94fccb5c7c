/*
 * Rare consumable that heals 200 health spread over 30 seconds. It starts the ShipRegenerate sound
 * on use and changes that sound's State parameter when the effect ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class Regeneration3 : BaseConsumable {
	float healsPerSecond;
	float currentTick;
	public float amountHealed = 200;
	public float totalDuration = 30;
	string[] sfx = new string[] { "VFX/Runes/ShipRegenerate" };

	public override void Init() {
		base.Init();
		quality = "Rare";
		consumableType = ConsumableType.RepairProbe3;
		itemParticles = Resources.Load("ParticleEffects/Consumables/RegenerationParticlesLoad") as GameObject;
		AudioManager.Generate(gameObject, sfx, true);
	}

	public override void OnUse() {
		base.OnUse();
		// 200 / 30 gives about 6.67 health per second.
		healsPerSecond = amountHealed / totalDuration;
		consumableDuration = totalDuration;

		AudioManager.SetParamVal(gameObject, "VFX/Runes/ShipRegenerate", "State", .08f);
		AudioManager.Play(gameObject, "VFX/Runes/ShipRegenerate");
	}

	public override void UpdateConsumable() {
		base.UpdateConsumable();
		// currentTick gathers fractional healing, and only its whole part is added to health,
		// capped at the maximum. The leftover fraction stays, so at 60 frames per second one point
		// lands about every 9 frames.
		currentTick += (healsPerSecond * Time.deltaTime);
		if (currentTick >= 1f) {
			playerController.health += Mathf.Floor(currentTick);
			if (playerController.health > playerController.maxHealth) {
				playerController.health = playerController.maxHealth;
			}
			currentTick -= Mathf.Floor(currentTick);
		}
	}

	public override void EndConsumableEffects() {
		base.EndConsumableEffects();
		healsPerSecond = 0;
		currentTick = 0;
		AudioManager.SetParamVal(gameObject, "VFX/Runes/ShipRegenerate", "State", 0.3f);
	}
}
