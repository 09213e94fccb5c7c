/*
 * Sets the player's damage reduction to 0.5 for ten seconds and shows the shield particles.
 * Because the value is assigned, whichever reduction item starts or ends last decides it; ending
 * resets it to 0.
 */
using UnityEngine;

public class DamageReduction2 : BaseConsumable {


	public float damageReductionAmountByPercentage = 0.5f;
	public DamageReduction2():base(){}

	// Use this for initialization
	public override void Init () 
	{
		base.Init();
		quality = "Common";
		consumableType = ConsumableType.DamageReduction2;
		itemParticles = (GameObject)Resources.Load("ParticleEffects/Consumables/ShieldParticlesLoad");
	}
	public override void OnUse()
	{
		base.OnUse();
		damageReductionModifier = damageReductionAmountByPercentage;
		playerController.damageReduction = damageReductionModifier;
		consumableDuration = 10.0f;
	}
	public override void UpdateConsumable ()
	{
		base.UpdateConsumable();
	}
	public override void EndConsumableEffects ()
	{
		playerController.damageReduction = 0;
		base.EndConsumableEffects();
	}
}
