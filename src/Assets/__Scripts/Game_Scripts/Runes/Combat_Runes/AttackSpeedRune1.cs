/*
 * Speeds up the spear by a factor of 1.6. Equipping divides the release and cooldown timers and
 * multiplies the animator speed, and unequipping applies the inverse, so repeated equips compound.
 * For example, a 1-second cooldown becomes 0.625.
 */
using UnityEngine;

public class AttackSpeedRune1 : BaseRune {

    public float attackSpeedModifier = 1.6f;

    public override void Init()
    {
        base.Init();
        spearRuneType = SpearRuneType.AttackSpeedRune1;
    }

    public override void OnEquip()
    {
        spearManager.spearReleaseTimer /= attackSpeedModifier;
        spearManager.spearCooldownTimer /= attackSpeedModifier;
        spearManager.spearAnimator.speed *= attackSpeedModifier;
    }

    public override void SpecialEffectWhileHeld(){
    }

    public override void OnUnequip()
    {
        spearManager.spearReleaseTimer *= attackSpeedModifier;
        spearManager.spearCooldownTimer *= attackSpeedModifier;
        spearManager.spearAnimator.speed /= attackSpeedModifier;
    }
}
