/*
 * A smaller projectile that runs BaseProjectile.Init, shrinks to 0.8 scale and plays the crystal
 * fire sound. Its trigger handler only damages and knocks back the player and has no deflection
 * branch.
 */
using UnityEngine;

public class PufferProjectile : BaseProjectile
{
    private string[] sfx = new string[]
{
        "VFX/CrystalBiome/CrystalProjectiles/CrystalProjectile_fire"
};
    // Use this for initialization
    void Start()
    {
        base.Init();
        transform.localScale = new Vector3(0.8f, 0.8f, 1);
        AudioManager.Generate(this.gameObject, sfx, true);
        AudioManager.Play(this.gameObject, "VFX/CrystalBiome/CrystalProjectiles/CrystalProjectile_fire");
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Hits regardless of isPlayerSpear, gated only by the player's invulnerability timer.
        if (MultiTagsHelperMethods.HasTag(other.gameObject, "Player") && playerController.recieveDamageTimer <= 0)
        {
            playerController.TakeDamage(damage);
            playerController.recieveDamageTimer = playerController.recieveDamageInvulnerabilityTimer;
            Vector3 direction = other.transform.position - transform.position;
            playerController.TakeKnockBack(direction, knockBack);
        }
    }
}
