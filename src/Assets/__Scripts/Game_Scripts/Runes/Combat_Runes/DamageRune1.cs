/*
 * Adds 5 to the spear manager's flat damage bonus while equipped. Init also sets the particle
 * effect that BaseRune.OnRelease attaches to the projectile.
 */
using UnityEngine;

public class DamageRune1 : BaseRune
{
    private float damageBonus = 5;

    public override void Init()
    {
        base.Init();
        spearRuneType = SpearRuneType.DamageRune1;
        runeParticlesTemp = Resources.Load("ParticleEffects/SpearRunes/DamageShotLoad") as GameObject;

    }

    public override void OnEquip()
    {
        base.OnEquip();

        spearManager.flatDamageBonus += damageBonus;
    }

    public override void OnUnequip()
    {
        base.OnUnequip();

        spearManager.flatDamageBonus -= damageBonus;

    }

}
