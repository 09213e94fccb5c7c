/*
 * Speeds up spear attacks by a factor of 1.8 for ten seconds by dividing the spear timers and
 * multiplying the animator speed. The end of the effect reverses this with the same factor, so a
 * cooldown of 0.9 drops to 0.5 and comes back to 0.9.
 */
using UnityEngine;

public class AttackSpeed2 : BaseConsumable {


	public float attackSpeedIncrease = 1.8f;
	public AttackSpeed2():base(){}
	// Use this for initialization
	public override void Init () 
	{
		base.Init();
		quality = "Uncommon";
		consumableType = ConsumableType.AttackSpeed2;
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
		// Unity defers Destroy to the end of the frame, so the restoring lines below still run
		// after the base call.
		base.EndConsumableEffects();
		spearManager.spearReleaseTimer *= attackSpeedIncrease;
		spearManager.spearCooldownTimer *= attackSpeedIncrease;
		spearManager.spearAnimator.speed /= attackSpeedIncrease;
	}
}
