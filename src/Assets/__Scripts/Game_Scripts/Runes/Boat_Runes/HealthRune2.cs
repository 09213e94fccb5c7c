/*
 * Raises the player's max and current health by 100 on equip and removes the same amount on
 * unequip, never leaving current health below 1.
 */
using UnityEngine;

public class HealthRune2 : BaseShipRune
{
    private float healthModifier = 100f;
    
    public override void Init()
    {
        base.Init();
        shipRuneType = ShipRuneType.HealthRune2;
    }

    public override void OnEquip()
    {
        base.OnEquip();
        playerController.maxHealth += healthModifier;
        playerController.health += healthModifier;

    }

    public override void OnUnequip()
    {
        base.OnUnequip();
        playerController.maxHealth -= healthModifier;

        // For example, with health 80 on unequip the value is not above 100, so health becomes 1
        // instead of -20.
        if(playerController.health > healthModifier)
        {
            playerController.health -= healthModifier;
        }
        else
        { 
            playerController.health = 1;
        }
        
    }
}
