/*
 * Spawns the assigned breakage effect at the first contact point whenever this body hits a
 * Destructible object, and destroys nothing. Each frame it copies its parent's box size and
 * position so it stays matched to the parent's collider.
 */
using UnityEngine;

public class CrystalDragonCollision : MonoBehaviour
{
    public GameObject spawnDestructible;

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (MultiTagsHelperMethods.HasTag(collision.gameObject, "Destructible"))
        {
            ContactPoint2D contact = collision.contacts[0];
            GameObject temp = (GameObject)Instantiate(spawnDestructible, contact.point, transform.rotation);
        }
    }

    void Update()
    {
        GetComponent<BoxCollider2D>().size = transform.parent.GetComponent<BoxCollider2D>().size;
        transform.position = transform.parent.position;
    }
}
