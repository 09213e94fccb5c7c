/*
 * Refills the player's boost charges to 3 on use, unless a boost is in progress, in which case
 * nothing changes. No duration is set.
 */
using UnityEngine;

public class BoostRecharge : BaseConsumable {

	public BoostRecharge():base(){}

	// Use this for initialization
	public override void Init () 
	{
		base.Init();
		quality = "Uncommon";
	}
	public override void OnUse()
	{
		base.OnUse();
		if(!playerController.isBoosting)
		{
			playerController.boostCharges = 3;
		}
	}
	public override void UpdateConsumable ()
	{
		base.UpdateConsumable();
	}
	public override void EndConsumableEffects ()
	{
		Debug.Log("end");
		base.EndConsumableEffects();
	}
}
