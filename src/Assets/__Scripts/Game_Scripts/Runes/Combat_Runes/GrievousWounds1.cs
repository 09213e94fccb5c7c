/*
 * On release, adds the player's health fraction divided by 1.5 to the projectile's damage. Full
 * health adds about 0.67, and half health about 0.33.
 */
using UnityEngine;

public class GrievousWounds1 : BaseRune
{
    public override void Init()
    {
        base.Init();
        spearRuneType = SpearRuneType.GrievousWounds1;
        runeParticlesTemp = Resources.Load("ParticleEffects/SpearRunes/GrievousShotLoad") as GameObject;
    }

    public override void OnRelease()
    {
        base.OnRelease();
        spearProjectile.damage += (playerController.health / playerController.maxHealth) / 1.5f;
    }

    public override void OnUnequip()
    {
        base.OnUnequip();
    }
}
