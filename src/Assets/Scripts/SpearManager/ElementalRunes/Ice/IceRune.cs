/*
 * Ice rune in one of three tiers. During Init it adds its damage, slow amount and slow duration
 * onto the spear projectile, and it switches itself off once the spear has hit. Stacked runes add
 * up, but the slow amount grows by only a quarter once the total already exceeds 0.4.
 */
using UnityEngine;

public class IceRune : BaseRune {
    public bool isIceRune1 = true;
    public bool isIceRune2;
    public bool isIceRune3;
    private bool hasActivated;
    private IceRune[] iceRunes;
    public float
        iceDamage = 3f,
        slowAmount,
        slowLength;

    public override void Init() {
        base.Init();
        stayActive = true;

        // The first set flag wins, and isIceRune1 defaults to true, so tiers 2 and 3 need it
        // cleared. If no flag is set, the field values already present are added.
        if (isIceRune1) {
            spearRuneType = SpearRuneType.IceRune1;
            slowAmount = 0.2f;
            iceDamage = 5f;
            slowLength = 0.5f;
        }
        else if (isIceRune2) {
            spearRuneType = SpearRuneType.IceRune2;
            slowAmount = 0.3f;
            iceDamage = 10f;
            slowLength = 0.75f;
        }
        else if (isIceRune3) {
            spearRuneType = SpearRuneType.IceRune3;
            slowAmount = 0.4f;
            iceDamage = 15f;
            slowLength = 1f;
        }

        iceRunes = GetComponents<IceRune>();

        spearProjectile.iceDamage += iceDamage;
        // Example with tier 3, then tier 2, then tier 1: 0 + 0.4 = 0.4; that is not above 0.4, so
        // + 0.3 = 0.7; then 0.7 + 0.05 = 0.75.
        if (spearProjectile.slowAmount > 0.4f) {
            spearProjectile.slowAmount += slowAmount * 0.25f;
        }
        else {
            spearProjectile.slowAmount += slowAmount;
        }
        spearProjectile.slowLength += slowLength;

        runeParticlesTemp = Resources.Load("ParticleEffects/SpearRunes/IceShotLoad") as GameObject;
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
