/*
 * A crystal projectile built on BaseProjectile that runs Init itself and registers and plays its
 * fire sound on spawn. Its own trigger handling has no isPlayerSpear checks, so it hurts the
 * player on contact and deflects off hard surfaces and weak points whatever that flag is.
 * Movement, rotation and fading come from BaseProjectile's FixedUpdate.
 */
using UnityEngine;

public class CrystalDragonProjectile : BaseProjectile
{
    private string[] sfx = new string[]
{
        "VFX/CrystalBiome/CrystalProjectiles/CrystalProjectile_fire"
};
    // Use this for initialization
    void Start()
    {
        base.Init();
        AudioManager.Generate(this.gameObject, sfx, true);
        AudioManager.Play(this.gameObject, "VFX/CrystalBiome/CrystalProjectiles/CrystalProjectile_fire");
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Unlike the base class, this hits the player whatever isPlayerSpear is, still gated by
        // the invulnerability timer.
        if (MultiTagsHelperMethods.HasTag(other.gameObject, "Player") && playerController.recieveDamageTimer <= 0)
        {
            playerController.TakeDamage(damage);
            playerController.recieveDamageTimer = playerController.recieveDamageInvulnerabilityTimer;
            // Hides the direction field only inside this block; the deflect code below uses the
            // field.
            Vector3 direction = other.transform.position - transform.position;
            playerController.TakeKnockBack(direction, knockBack);
        }

        // Controls deflect for spears
        if (MultiTagsHelperMethods.HasTag(other.gameObject, "HardSurface") && originalLaunchTimer > 0.2f ||
            MultiTagsHelperMethods.HasTag(other.gameObject, "WeakPoint") && originalLaunchTimer > 0.2f)
        {
            // Same deflect as BaseProjectile: stop scripted movement, push back with a force of
            // 100–299, spin either way, disable the collider and drop behind the enemy sprite.
            isMoving = false;
            timeToDeath = 2.0f;
            float force = UnityEngine.Random.Range(100, 300);
            GetComponent<Rigidbody2D>().AddForce(-direction.normalized * force);
            // 0 or 1, since integer Random.Range excludes its max.
            float torqueTemp = UnityEngine.Random.Range(0, 2);
            if (torqueTemp == 1)
            {
                torqueTemp = UnityEngine.Random.Range(300, 1500);
            }
            else
            {
                torqueTemp = UnityEngine.Random.Range(-300, -1500);
            }
            GetComponent<BoxCollider2D>().enabled = false; // turns off the collider
            GetComponent<Rigidbody2D>().freezeRotation = false;
            GetComponent<Rigidbody2D>().AddTorque(torqueTemp);
            // Put spear under the enemy's sprite
            gameObject.GetComponent<SpriteRenderer>().sortingOrder = -10;
            gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "Default";
        }
    }
}
