/*
 * Consumable that adds 20 flat damage to the spear manager for ten seconds and subtracts the same
 * 20 when its effects end.
 */
using UnityEngine;
using UnityEngine.UI;

public class Steroids1 : BaseConsumable {

	public float damageReductionAmountByPercentage = 0.25f;
    public override void Init() {
        base.Init();
        consumableType = ConsumableType.Steroids1;
    }

    public override void OnUse() {
        base.OnUse();
        consumableDuration = 10f;
        spearManager.flatDamageBonus += 20;
    }

    public override void UpdateConsumable() {
        base.UpdateConsumable();
    }

    public override void EndConsumableEffects() {
        base.EndConsumableEffects();
        // This must match the amount added in OnUse so the bonus returns to its earlier value.
        spearManager.flatDamageBonus -= 20;
    }
}
