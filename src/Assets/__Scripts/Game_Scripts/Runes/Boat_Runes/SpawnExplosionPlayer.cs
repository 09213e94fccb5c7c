/*
 * On Start, registers an explosion sound with AudioManager and loads the fire explosion prefab.
 * Whenever its trigger touches an object carrying one of the listed tags, it spawns that explosion
 * at its own position.
 */
using UnityEngine;

public class SpawnExplosionPlayer : MonoBehaviour
{
    private GameObject fireExplosionPrefab;

    string[] sfx = {"VFX/General/Explosion"};

    void Start()
    {
        AudioManager.Generate(this.gameObject, this.sfx, true);

        fireExplosionPrefab = (GameObject) Resources.Load("ExplosionPrefabs/FireExplosion");

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.HasTag("Destructible") || other.gameObject.HasTag("WeakPoint")
            || other.gameObject.HasTag("NormalFish") || other.gameObject.HasTag("NormalFishInner")
            || other.gameObject.HasTag("NormalFishInner2"))
        {
            GameObject fireExplosionTemp = (GameObject) Instantiate(fireExplosionPrefab, transform.position, Quaternion.identity);
        }
    }
}
