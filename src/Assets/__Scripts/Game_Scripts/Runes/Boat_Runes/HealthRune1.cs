/*
 * Raises the player's max and current health by 50 on equip and removes the same amount on
 * unequip, never leaving current health below 1.
 */
using UnityEngine;

public class HealthRune1 : BaseShipRune
{
    private float healthModifier = 50f;
    
    public override void Init()
    {
        base.Init();
        shipRuneType = ShipRuneType.HealthRune1;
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

        // For example, with health 30 on unequip the value is not above 50, so health becomes 1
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
