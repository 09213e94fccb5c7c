/*
 * Sets the player controller's guardianAngel flag on equip and clears it on unequip, before the
 * base unequip runs.
 */
using UnityEngine;

public class GuardianAngel : BaseShipRune
{

    public override void Init()
    {
        base.Init();
        shipRuneType = ShipRuneType.GuardianAngel;
        
    }

    public override void OnEquip()
    {
        base.OnEquip();
        playerController.guardianAngel = true;
    }

    public override void OnUnequip()
    {
        playerController.guardianAngel = false;
        base.OnUnequip();
        
    }
}
