/*
 * Damage trigger on a web's WebCollider child; SpiderWebProjectile fills in damage and knockBack
 * at start. Each player contact outside the invulnerability window deals damage, restarts the
 * window and pushes the player away from the web.
 */
using UnityEngine;

public class SpiderWebDamage : MonoBehaviour
{
    private PlayerController playerController;

    [HideInInspector]
    public float damage;
    [HideInInspector]
    public float knockBack;



    void Start()
    {
        playerController = GameObject.Find("Player").GetComponent<PlayerController>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (MultiTagsHelperMethods.HasTag(other.gameObject, "Player") && playerController.recieveDamageTimer <= 0)
        {
            playerController.TakeDamage(damage);
            playerController.recieveDamageTimer = playerController.recieveDamageInvulnerabilityTimer;
            Vector3 direction = other.transform.position - transform.position;
            playerController.TakeKnockBack(direction, knockBack);
        }
    }
}
