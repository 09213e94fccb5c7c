/*
 * Periodically spawns a fireball spawner at the player while the rune is equipped. Init loads the
 * prefab from Resources, and each UpdateBoatRune call adds frame time to a timer that spawns one
 * and resets once it reaches the cooldown.
 */
using UnityEngine;

public class Fireball3 : BaseShipRune
{
    Object fireballSpawner;
    Object fireBallSpawner;
    /// <summary>
    /// Starts at 4 rather than 0, so with the default 12-second cooldown the first spawn comes 8
    /// seconds after updates begin.
    /// </summary>
    private float spawnTimer = 4.0f;
    public float spawnCooldown = 12.0f;

    public override void Init()
    {
        base.Init();
        shipRuneType = ShipRuneType.Fireball1;
        fireballSpawner = Resources.Load("FireballSpawnerPlayer");
    }

    public override void OnEquip()
    {
        base.OnEquip();
    }

    public override void UpdateBoatRune()
    {
        base.UpdateBoatRune();
        spawnTimer += Time.deltaTime;
        if (spawnTimer >= spawnCooldown)
        {
            GameObject fireballSpawnerTemp = Instantiate(fireballSpawner, player.transform.position, Quaternion.identity) as GameObject;
            fireballSpawnerTemp.GetComponent<FireEnchantedBehavior>().targetFollow = player;
            spawnTimer = 0.0f;
        }
    }

    public override void OnUnequip()
    {
        base.OnUnequip();
    }
}
