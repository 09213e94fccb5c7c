/*
 * Raises the player's max and current health by 150 on equip and removes the same amount on
 * unequip, never leaving current health below 1.
 */
using UnityEngine;

public class HealthRune3 : BaseShipRune
{
    private float healthModifier = 150f;
    
    public override void Init()
    {
        base.Init();
        shipRuneType = ShipRuneType.HealthRune3;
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

        // For example, with health 120 on unequip the value is not above 150, so health becomes 1
        // instead of -30.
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
