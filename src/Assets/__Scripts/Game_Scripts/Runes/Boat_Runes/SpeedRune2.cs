/*
 * Adds 9 (3 × 3) to the player's acceleration and 1.5 (3 / 2, float division) to maxSpeed on
 * equip, and subtracts the same amounts on unequip.
 */
using UnityEngine;

public class SpeedRune2 : BaseShipRune
{
    private float speedModifier = 3f;
    
    public override void Init()
    {
        base.Init();
        shipRuneType = ShipRuneType.SpeedRune2;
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
