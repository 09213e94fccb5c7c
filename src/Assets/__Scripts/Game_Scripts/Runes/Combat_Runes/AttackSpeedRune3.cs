/*
 * Speeds up the spear by a factor of 2. Equipping divides the release and cooldown timers and
 * multiplies the animator speed, and unequipping applies the inverse, so repeated equips compound.
 * For example, a 1-second cooldown becomes 0.5.
 */
using UnityEngine;

public class AttackSpeedRune3 : BaseRune {

    public float attackSpeedModifier = 2f;

    public override void Init()
    {
        base.Init();
        spearRuneType = SpearRuneType.AttackSpeedRune3;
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
