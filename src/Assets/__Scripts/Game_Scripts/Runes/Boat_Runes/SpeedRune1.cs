/*
 * Adds 2 to the player's acceleration and 1 to maxSpeed on equip, and subtracts the same amounts
 * on unequip.
 */
using UnityEngine;

public class SpeedRune1 : BaseShipRune
{
    private float speedModifier = 2f;

    public override void Init()
    {
        base.Init();
        shipRuneType = ShipRuneType.SpeedRune1;
    }

     public override void OnEquip()
    {
        base.OnEquip();
        playerController.acceleration += speedModifier;
        playerController.maxSpeed += speedModifier / 2;

    }

    public override void OnUnequip()
    {
        base.OnUnequip();
        playerController.acceleration -= speedModifier;
        playerController.maxSpeed -= speedModifier / 2;

    }
}
