/*
 * Doubles spear attack speed for ten seconds by halving both spear timers and doubling the
 * animator speed. When the effect ends, the same factor is multiplied and divided back, so a
 * cooldown of 1.0 goes to 0.5 and then returns to 1.0.
 */
using UnityEngine;

public class AttackSpeed3 : BaseConsumable {


	public float attackSpeedIncrease = 2f;
	public AttackSpeed3():base(){}
	// Use this for initialization
	public override void Init () 
	{
		base.Init();
		quality = "Rare";
		consumableType = ConsumableType.AttackSpeed3;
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
		// Destroy is deferred to the end of the frame, so the undo below still takes effect.
		base.EndConsumableEffects();
		spearManager.spearReleaseTimer *= attackSpeedIncrease;
		spearManager.spearCooldownTimer *= attackSpeedIncrease;
		spearManager.spearAnimator.speed /= attackSpeedIncrease;
	}
}
