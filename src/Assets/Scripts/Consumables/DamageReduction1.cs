/*
 * Sets the player's damage reduction to 0.4 for ten seconds and shows the shield particles. The
 * value is assigned rather than added, and it is reset to 0 before the base class destroys the
 * item.
 */
using UnityEngine;

public class DamageReduction1 : BaseConsumable {


	public float damageReductionAmountByPercentage = 0.4f;
	public DamageReduction1():base(){}

	// Use this for initialization
	public override void Init () 
	{
		base.Init();
		quality = "Uncommon";
		consumableType = ConsumableType.DamageReduction1;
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
