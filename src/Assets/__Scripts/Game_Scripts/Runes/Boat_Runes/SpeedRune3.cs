/*
 * Adds 12 (4 × 3) to the player's acceleration and 2 (4 / 2) to maxSpeed on equip, and subtracts
 * the same amounts on unequip.
 */
using UnityEngine;

public class SpeedRune3 : BaseShipRune
{
    private float speedModifier = 4f;
    
    public override void Init()
    {
        base.Init();
        shipRuneType = ShipRuneType.SpeedRune3;
    }

     public override void OnEquip()
    {
        base.OnEquip();
        playerController.acceleration += speedModifier * 3;
        playerController.maxSpeed += speedModifier / 2;

    }

    public override void OnUnequip()
    {
        base.OnUnequip();
        playerController.acceleration -= speedModifier * 3;
        playerController.maxSpeed -= speedModifier / 2;

    }
}
