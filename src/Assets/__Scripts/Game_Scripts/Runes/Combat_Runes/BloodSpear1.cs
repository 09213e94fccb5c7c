/*
 * Adds a flat 20 damage through the spear manager while equipped. Each release costs the player 1
 * health, unless health is already 1 or below.
 */
using UnityEngine;

public class BloodSpear1 : BaseRune
{
    
    public override void Init()
    {
        base.Init();
        spearRuneType = SpearRuneType.BloodSpear1;
    }

    public override void OnRelease()
    {
        base.OnRelease();
        if (playerController.health > 1)
        {
            playerController.health -= 1;
        }
    }

    public override void OnEquip()
    {
        base.OnEquip();

        spearManager.flatDamageBonus += 20;
    }

    public override void OnUnequip()
    {
        base.OnUnequip();

        spearManager.flatDamageBonus -= 20;
    }
}
