/*
 * Speeds up spear attacks by a factor of 1.6 for ten seconds. Both timers are divided by the
 * factor and the animator speed is multiplied by it, and the end of the effect applies the exact
 * inverse. For example, a release timer of 0.8 becomes 0.5 and then returns to 0.8.
 */
using UnityEngine;

public class AttackSpeed1 : BaseConsumable {

	public float attackSpeedIncrease = 1.6f;
	
	public AttackSpeed1():base(){}
	// Use this for initialization
	public override void Init () 
	{
		base.Init();
		quality = "Common";
		consumableType = ConsumableType.AttackSpeed1;
	}
	public override void OnUse()
	{
		base.OnUse();
		spearManager.spearReleaseTimer /= attackSpeedIncrease;
		spearManager.spearCooldownTimer /= attackSpeedIncrease;
		spearManager.spearAnimator.speed *= attackSpeedIncrease;
		consumableDuration = 10.0f;
	}
	public override void UpdateConsumable ()
	{
		base.UpdateConsumable();
	}
	public override void EndConsumableEffects ()
	{
		Debug.Log("end");
		// The restore runs before base.EndConsumableEffects, which destroys this item.
		spearManager.spearReleaseTimer *= attackSpeedIncrease;
		spearManager.spearCooldownTimer *= attackSpeedIncrease;
		spearManager.spearAnimator.speed /= attackSpeedIncrease;
		base.EndConsumableEffects();
	}
}
