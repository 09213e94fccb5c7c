/*
 * Sets the player's damage reduction to 0.75 for ten seconds and shows the shield particles. When
 * the effect ends, the value goes back to 0 before the base class destroys the item.
 */
using UnityEngine;

public class DamageReduction3 : BaseConsumable {


	public float damageReductionAmountByPercentage = 0.75f;
	public DamageReduction3():base(){}

	// Use this for initialization
	public override void Init () 
	{
		base.Init();
		quality = "Rare";
		consumableType = ConsumableType.DamageReduction3;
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
		Debug.Log("end");
		playerController.damageReduction = 0;
		base.EndConsumableEffects();
	}
}
