/*
 * Slower, harder throws. While equipped it adds 10 flat damage, multiplies the cooldown and
 * release timers by 1.5 and divides the spear animator speed by 1.5. Each release sets the
 * projectile speed to 36.
 */
using UnityEngine;

public class SniperShotRune1 : BaseRune {
    private float attackSpeedModifier = 1.5f;

    private float damageBonus = 10f;

    public override void Init() {
        base.Init();
        spearRuneType = SpearRuneType.SniperShotRune1;
    }

    public override void OnEquip() {
        base.OnEquip();

        spearManager.flatDamageBonus += damageBonus;
        spearManager.spearCooldownTimer *= attackSpeedModifier;
        spearManager.spearAnimator.speed /= attackSpeedModifier;
        spearManager.spearReleaseTimer *= attackSpeedModifier;
    }

    /// <summary>
    /// Overridden empty, so the base held effect is not run.
    /// </summary>
    public override void SpecialEffectWhileHeld() {
    }

    public override void OnRelease() {
        base.OnRelease();
        spearProjectile.speed = 36f;
    }

    public override void OnUnequip() {
        // Damage and timers are undone here; a cooldown of 1 becomes 1.5 on equip and returns to
        // 1. Animator speed is set to a fixed 24.
        spearManager.flatDamageBonus -= damageBonus;
        spearManager.spearCooldownTimer /= attackSpeedModifier;
        spearManager.spearAnimator.speed = 24;
        spearManager.spearReleaseTimer /= attackSpeedModifier;
        base.OnUnequip();
    }
}
