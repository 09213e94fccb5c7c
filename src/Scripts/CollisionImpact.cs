/*
 * Sits on the physical child collider that BaseProjectile.Init builds. When it hits an object
 * tagged Destructible, it spawns a small breakage effect at the first contact point and destroys
 * its parent, the whole projectile.
 */
using UnityEngine;

public class CollisionImpactProjectile : MonoBehaviour
{
    private GameObject spawnDestructible;

    public bool isInCrystalBiome;
    public bool isInDesertBiome;
    public bool isInJungleBiome;
    public bool isInNetherBiome;

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (MultiTagsHelperMethods.HasTag(collision.gameObject, "Destructible"))
        {
            // Crystal, jungle and nether all use the crystal particles; only desert has its own.
            if (isInCrystalBiome || isInJungleBiome || isInNetherBiome)
            {
                spawnDestructible = (GameObject)Resources.Load("ParticleEffects/SmallCrystalDestructionParticles");
            }
            else if (isInDesertBiome)
            {
                spawnDestructible = (GameObject)Resources.Load("ParticleEffects/SmallDesertDestructionParticles");
            }
            ContactPoint2D contact = collision.contacts[0];
            GameObject temp = (GameObject)Instantiate(spawnDestructible, contact.point, transform.rotation);
            Destroy(transform.parent.gameObject);
        }
    }
}
