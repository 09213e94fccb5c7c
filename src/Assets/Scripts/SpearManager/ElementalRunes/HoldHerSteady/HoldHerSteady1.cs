/*
 * Rewards a steady throw: on release, if the player's rigidbody speed is at most 2, the spear
 * gains 10 damage.
 */
using UnityEngine;

public class HoldHerSteady1 : BaseRune {
    private bool tooFast;

    private float damageBonus = 10f;

    public override void Init() {
        base.Init();
        spearRuneType = SpearRuneType.HoldHerSteady1;
    }

    public override void SpecialEffectWhileHeld() {
        base.SpecialEffectWhileHeld();
    }

    public override void OnRelease() {
        base.OnRelease();
        // A speed of 1.5 earns the bonus and 2.5 does not; exactly 2 still counts as steady.
        if (playerController.rigidBody2D.velocity.magnitude > 2f) {
            tooFast = true;
        }
        else {
            tooFast = false;
        }

        if (!tooFast) {
            spearProjectile.damage += damageBonus;
        }
    }

    public override void OnUnequip() {
        base.OnUnequip();
    }
}
