/*
 * Uncommon consumable that heals 100 health spread over 30 seconds. It starts the ShipRegenerate
 * sound on use and changes that sound's State parameter when the effect ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class Regeneration2 : BaseConsumable {
	float healsPerSecond;
	float currentTick;
	public float amountHealed = 100;
	public float totalDuration = 30;
	string[] sfx = new string[] { "VFX/Runes/ShipRegenerate" };

	public override void Init() {
		base.Init();
		quality = "Uncommon";
		consumableType = ConsumableType.RepairProbe2;
		itemParticles = Resources.Load("ParticleEffects/Consumables/RegenerationParticlesLoad") as GameObject;
		AudioManager.Generate(gameObject, sfx, true);
	}

	public override void OnUse() {
		base.OnUse();
		// 100 / 30 gives about 3.33 health per second.
		healsPerSecond = amountHealed / totalDuration;
		consumableDuration = totalDuration;

		AudioManager.SetParamVal(gameObject, "VFX/Runes/ShipRegenerate", "State", .08f);
		AudioManager.Play(gameObject, "VFX/Runes/ShipRegenerate");
	}

	public override void UpdateConsumable() {
		base.UpdateConsumable();
		// Partial points collect in currentTick, and only whole points reach health, capped at the
		// maximum. The fraction is kept for later frames, so at 60 frames per second one point
		// lands about every 18 frames.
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
