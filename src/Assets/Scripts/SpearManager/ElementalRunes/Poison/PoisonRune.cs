/*
 * Poison rune in one of three tiers. During Init it raises the spear projectile's poison tick
 * count to its own if that is larger and adds its poison damage. It disables itself after the
 * spear hits.
 */
using UnityEngine;

public class PoisonRune : BaseRune {
    public bool isPoisonRune1 = true;
    public bool isPoisonRune2;
    public bool isPoisonRune3;
    private bool hasActivated;
    private int numberOfTicks;
    public float poisonDamage = 3f;

    public override void Init() {
        base.Init();
        stayActive = true;

        // The first set flag decides the tier, and isPoisonRune1 defaults to true.
        if (isPoisonRune1) {
            spearRuneType = SpearRuneType.PoisonRune1;
            poisonDamage = 2f;
            numberOfTicks = 5;
        }
        else if (isPoisonRune2) {
            spearRuneType = SpearRuneType.PoisonRune2;
            poisonDamage = 3f;
            numberOfTicks = 6;
        }
        else if (isPoisonRune3) {
            spearRuneType = SpearRuneType.PoisonRune3;
            poisonDamage = 4f;
            numberOfTicks = 7;
        }

        // Tick counts take the maximum while damage adds up: tier 1 (5 ticks, 2 damage) plus tier
        // 3 (7 ticks, 4 damage) gives 7 ticks and 6 damage.
        if (numberOfTicks > spearProjectile.numberOfPoisonTicks) {
            spearProjectile.numberOfPoisonTicks = numberOfTicks;
        }
        spearProjectile.poisonDamage += poisonDamage;

        runeParticlesTemp = Resources.Load("ParticleEffects/SpearRunes/PoisonShotLoad") as GameObject;
    }

    public override void OnEquip() { }

    public override void OnUnequip() { }

    public override void SpecialEffectWhileReleased() {
        base.SpecialEffectWhileReleased();
        if (spearProjectile.hasHit && !hasActivated) {
            hasActivated = true;
            enabled = false;
        }
    }
}
