/*
 * Spawns a laser beam object at this rune's position at random intervals. When the countdown
 * reaches zero it instantiates one and resets the wait; otherwise it counts down by frame time.
 */
using UnityEngine;

public class InterGalacticLaser1 : BaseShipRune
{
    private float randomWaitTime;
    private GameObject laserBeamBehavior;

    public override void Init()
    {
        base.Init();
        shipRuneType = ShipRuneType.InterGalacticLaser1;
        boatRuneEquipped = true;

    }

    public override void OnEquip()
    {
        base.OnEquip();
    }

    public override void OnUnequip()
    {
        base.OnUnequip();
    }

    public override void UpdateBoatRune()
    {
        base.UpdateBoatRune();

        if (randomWaitTime <= 0f)
        {
            // Integer Random.Range excludes its maximum, so the wait is 5 to 9 seconds. Because
            // the field starts at 0, the first update spawns at once.
            randomWaitTime = Random.Range(5, 10);
            GameObject laserBeamBehviorTemp = Instantiate(laserBeamBehavior, transform.position, Quaternion.identity) as GameObject;
        }
        else if (randomWaitTime >= 0)
        {
            randomWaitTime -= Time.deltaTime * 1.0f;
        }
    }


}
