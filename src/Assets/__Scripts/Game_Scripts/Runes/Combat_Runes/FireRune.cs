/*
 * One class covers all three fire rune tiers, chosen by inspector flags. Init sets this tier's
 * explosion radius and damage, adds those of every other FireRune on the same object, and disables
 * all but the first in component order. When the projectile reports a hit, a single explosion
 * spawns with those values and the rune disables itself.
 */
using UnityEngine;

public class FireRune : BaseRune {

    public bool isFireRune1, isFireRune2, isFireRune3;

    private bool hasActivated = false;

    private FireRune[] fireRunes;
    private float AOESize = 0.5f;
    public float fireDamage = 3;

    public GameObject fireExplosion;


    public override void Init()
    {
        base.Init();
        stayActive = true;

        // If no flag is set, the field defaults of radius 0.5 and damage 3 remain, matching tier
        // 1.
        if (isFireRune1)
        {
            spearRuneType = SpearRuneType.FireRune1;
            AOESize = 0.5f;
            fireDamage = 3f;
        }
        else if (isFireRune2)
        {
            spearRuneType = SpearRuneType.FireRune2;
            AOESize = 0.75f;
            fireDamage = 6f;
        }
        else if (isFireRune3)
        {
            spearRuneType = SpearRuneType.FireRune3;
            AOESize = 1f;
            fireDamage = 9f;
        }

        fireRunes = GetComponents<FireRune>();

        for (int i = 0; i < fireRunes.Length; i++)
        {
            if (fireRunes[i] != this)
            {
                // For example, a tier-1 rune beside a tier-2 rune whose values are already set
                // sums to radius 1.25 and damage 9.
                AOESize += fireRunes[i].AOESize;
                fireDamage += fireRunes[i].fireDamage;
            }

            if (i > 0)
            {
                fireRunes[i].enabled = false;
            }
        }

        runeParticlesTemp = Resources.Load("ParticleEffects/SpearRunes/FireShotLoad") as GameObject;
    }

    public override void OnEquip()
    {

    }

    public override void OnUnequip()
    {

    }

    public override void SpecialEffectWhileReleased()
    {
        base.SpecialEffectWhileReleased();

        if (spearProjectile.hasHit && !hasActivated)
        {
            GameObject fireExplosionPrefab = (GameObject)Resources.Load("ExplosionPrefabs/FireExplosion");

            GameObject fireExplosionTemp = Instantiate(fireExplosionPrefab, transform.position, transform.rotation) as GameObject;
            fireExplosionTemp.GetComponent<CircleCollider2D>().radius = AOESize;
            fireExplosionTemp.GetComponent<FireRuneExplosion>().damage = fireDamage;
            hasActivated = true;
            this.enabled = false;
        }
    }
}
