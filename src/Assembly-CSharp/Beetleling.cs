/*
 * Runs a small beetle enemy that only runs its AI while attacking, hurts and knocks back the
 * player on contact, and shows its minimap icon when a sonar sweep touches it.
 */
using Pathfinding;
using UnityEngine;

public class Beetleling : BasePathFindingAI
{
    public override void Init()
    {
        gameObject.name = "Beetleing";
        base.Init();
        usingPathfinding = true;
        // Beetles attacking from Init get animation speeds and maxSpeed scaled by 0.8–1.2 each, so
        // a group doesn't move in lockstep.
        if (isAttacking)
        {
            Animator[] components = GetComponentsInChildren<Animator>();
            for (int i = 0; i < components.Length; i++)
            {
                components[i].speed = Random.Range(0.8f, 1.2f);
            }
            maxSpeed *= Random.Range(0.8f, 1.2f);
            isChasingAfterPlayer = true;
            isLookingAtPlayer = true;
        }
    }

    public override void UpdateAI()
    {
        if (isAttacking)
        {
            base.UpdateAI();
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (MultiTagsHelperMethods.HasTag(other.gameObject, "Player"))
        {
            // Damage is fishDamage × 0.8–1.2, cut to an int: 10 gives 8 to 12, and a product of
            // 11.9 becomes 11. Knockback points from the beetle toward the player.
            playerController.TakeDamage((int)(fishDamage * Random.Range(0.8f, 1.2f)));
            Vector3 direction = other.transform.position - transform.position;
            playerController.TakeKnockBack(direction, 300f);
        }
        if (MultiTagsHelperMethods.HasTag(other.gameObject, "SonarSweep"))
        {
            // Makes the icon fully opaque at the beetle's current pose and sets breakMiniMapLoop
            // before FadeMiniMapIcon starts.
            Color newColor = miniMapIcon.GetComponent<Renderer>().material.color;
            newColor.a = 1f;
            breakMiniMapLoop = true;
            miniMapIcon.GetComponent<Renderer>().material.color = newColor;
            miniMapIcon.position = transform.position;
            miniMapIcon.rotation = transform.rotation;
            StartCoroutine("FadeMiniMapIcon");
        }
    }
}
