/*
 * On equip, adds this rune's shard life and damage to the player controller's ice trail stats, and
 * on unequip subtracts the same amounts. Several equipped runes therefore stack additively. The
 * shard life value, 2 here, feeds both iceShardLife and iceTrailLength, and damage adds 3.
 */
using UnityEngine;

public class IceTrailBoatRune2 : BaseShipRune
{
    public GameObject iceTrail;
    private Vector3 pointBehindAI;
    public float iceShardLife = 2;
    public float iceShardDamage = 3;
    

    public override void Init()
    {
        base.Init();
        shipRuneType = ShipRuneType.IceTrail2;
    }

    public override void OnEquip()
    {
        base.OnEquip();
        playerController.iceShardLife += iceShardLife;
        playerController.iceTrailLength += iceShardLife;
        playerController.iceTrailDamage += iceShardDamage;
    }

    public override void UpdateBoatRune()
    {
        base.UpdateBoatRune();
    }

    public override void OnUnequip()
    {
        playerController.iceShardLife -= iceShardLife;
        playerController.iceTrailLength -= iceShardLife; 
        playerController.iceTrailDamage -= iceShardDamage;
        base.OnUnequip();
    }
}
