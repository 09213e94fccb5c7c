/*
 * Gives the boat a speed boost while no spear has been thrown for five seconds. Throwing a spear
 * resets the timer and removes the boost, and once the timer runs out the boost is applied again.
 * currentlyAffected records whether the boost is on, so it is added and removed once per cycle.
 */
using UnityEngine;

public class RuneOfTravel : BaseShipRune
{

    private float travelTimer = 0f;
    private float speedModifier = 7.0f;
    private bool currentlyAffected = false;


    public override void Init()
    {
        base.Init();
        shipRuneType = ShipRuneType.RuneOfTravel;
    }

    public override void OnEquip()
    {
        base.OnEquip();
    }

    public override void OnUnequip()
    {
        base.OnUnequip();
        if (currentlyAffected)
        {
            currentlyAffected = false;
            // Removes an active boost so unequipping restores acceleration and maxSpeed. With the
            // modifier at 7, that is 21 acceleration and 3.5 max speed.
            playerController.acceleration -= speedModifier * 3f;
            playerController.maxSpeed -= speedModifier / 2f;
            playerController.currentMaxSpeed = playerController.maxSpeed;
        }
    }

    public override void UpdateBoatRune()
    {
        base.UpdateBoatRune();

        if (spearManager.spearThrown != null)
        {
            // This runs every frame while spearThrown is set, holding the timer at 5 until the
            // spear is gone.
            travelTimer = 5f;
            if (currentlyAffected)
            {
                currentlyAffected = false;
                playerController.acceleration -= speedModifier * 3f;
                playerController.maxSpeed -= speedModifier / 2f;
                playerController.currentMaxSpeed = playerController.maxSpeed;
            }
        }

        if (travelTimer >= 0f)
        {
            travelTimer -= Time.deltaTime * 1.0f;
        }
        else if (travelTimer <= 0f && currentlyAffected == false)
        {
            currentlyAffected = true;
            playerController.acceleration += speedModifier * 3f;
            playerController.maxSpeed += speedModifier / 2f;
            playerController.currentMaxSpeed = playerController.maxSpeed;
        }
    }
}
