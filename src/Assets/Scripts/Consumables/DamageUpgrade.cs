/*
 * Raises the spear's flat damage bonus by 2 on use. Nothing in this class removes the bonus, and
 * no duration is set.
 */
using UnityEngine;

public class DamageUpgrade : BaseConsumable {


	public DamageUpgrade():base(){}

	// Use this for initialization
	public override void Init () 
	{
		base.Init();
		quality = "Epic";
		consumableType = ConsumableType.DamageUpgrade;
	}
	public override void OnUse()
	{
		base.OnUse();
		spearManager.flatDamageBonus += 2;
	}
	public override void UpdateConsumable ()
	{
		base.UpdateConsumable();
	}
	public override void EndConsumableEffects ()
	{
		base.EndConsumableEffects();
	}
}
