/*
 * Runs a caterpillar that waits a random delay, then circles the player with physics instead of
 * pathfinding. It repeatedly closes the circle to 4 units while spewing sand puffs, widens back
 * out, and rests. Init randomizes its timing and acceleration and sets up its horns. AttackPlayer
 * starts the CloseIn loop once, and CloseIn runs PuffDaddy, which spawns puffs that GrowCollider
 * scales up.
 */
using Pathfinding;
using System.Collections;
using UnityEngine;

public class DesertCatapillar : BasePathFindingAI
{
    private bool hasSwapped;

    /// <summary>
    /// Originals are saved so CloseIn can restore them after each close-in.
    /// </summary>
    private float originalAttackTimer;

    private float originalCircleDistance;

    private float originalUpdateSpeedReducer;

    public FishDamage leftHorn;

    public FishDamage rightHorn;

    private SpriteRenderer[] bodyRenderers;

    public GameObject sandConeParticlesPrefab;

    public Transform[] puffPositions;

    public GameObject puff;

    private bool isPuffing;

    [Header("Desert Catapillar")]
    private string movementPattern = "circlePlayer";

    public float attackTimer = 12f;

    public override void Init()
    {
        gameObject.name = "Sandspewer";
        isAttacking = false;
        StartCoroutine("BeginAttack");
        animator.speed = 0.5f;
        originalCircleDistance = circleDistance;
        originalUpdateSpeedReducer = circularUpdateSpeedReducer;
        // With the default 12, the timer becomes 7.2 to 16.8 seconds.
        attackTimer *= Random.Range(0.6f, 1.4f);
        originalAttackTimer = attackTimer;
        base.Init();
        leftHorn.damage = fishDamage;
        leftHorn.playerKnockback = 1000f;
        rightHorn.damage = fishDamage;
        rightHorn.playerKnockback = 1000f;
        isLookingAtHeading = true;
        usingPathfinding = false;
        nonPathfindingAcceleration = 1.5f * Random.Range(0.7f, 1.2f);
        bodyRenderers = GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < bodyRenderers.Length; i++)
        {
            // Lowers every child sprite's sorting order by 15 so the body draws behind things it
            // would otherwise overlap.
            bodyRenderers[i].sortingOrder -= 15;
        }
    }

    private IEnumerator BeginAttack()
    {
        yield return new WaitForSeconds(Random.Range(0.1f, 5f));
        isAttacking = true;
    }

    public override void UpdateAI()
    {
        base.UpdateAI();
        if (isAttacking)
        {
            AttackPlayer();
        }
    }

    private void AttackPlayer()
    {
        // Animation speed follows velocity: moving at 5 units per second plays at normal speed,
        // and 2.5 at half.
        animator.speed = rigidBody2D.velocity.magnitude / 5f;
        if (movementPattern == "circlePlayer" && !hasSwapped)
        {
            // hasSwapped makes this setup and the CloseIn start happen once; the 500 only keeps
            // the timer from reaching zero.
            attackTimer = 500f;
            hasSwapped = true;
            isLookingAtHeading = true;
            usingPathfinding = false;
            isCirclingPlayerWithPhysics = true;
            StartCoroutine("CloseIn");
        }
        if (attackTimer >= 0f)
        {
            attackTimer -= Time.deltaTime;
        }
    }

    /// <summary>
    /// circleDistance moves toward 4 at 0.5 per second, so going from 12 takes 16 seconds.
    /// Acceleration and turning boost once it is under 9. The distance then returns to its original
    /// value at the same rate, the boosts and timer reset, puffing stops, and after attackTimer ×
    /// 0.7–1.2 seconds the loop restarts.
    /// </summary>
    private IEnumerator CloseIn()
    {
        isPuffing = true;
        StartCoroutine("PuffDaddy");
        while (circleDistance > 4f)
        {
            if (circleDistance < 9f)
            {
                nonPathfindingAcceleration = 6f * Random.Range(0.7f, 1.2f);
                lookAtHeadingSpeed = 1.5f;
            }
            circleDistance = Mathf.MoveTowards(circleDistance, 4f, Time.deltaTime * 0.5f);
            circularUpdateSpeedReducer = Mathf.MoveTowards(circularUpdateSpeedReducer, 4f, Time.deltaTime * 1f);
            yield return 0;
        }
        while (circleDistance < originalCircleDistance)
        {
            circleDistance = Mathf.MoveTowards(circleDistance, originalCircleDistance, Time.deltaTime * 0.5f);
            circularUpdateSpeedReducer = Mathf.MoveTowards(circularUpdateSpeedReducer, originalUpdateSpeedReducer, Time.deltaTime * 1f);
            yield return 0;
        }
        nonPathfindingAcceleration = 1.5f;
        lookAtHeadingSpeed = 0.5f;
        attackTimer = originalAttackTimer;
        isPuffing = false;
        yield return new WaitForSeconds(attackTimer * Random.Range(0.7f, 1.2f));
        StartCoroutine("CloseIn");
    }

    private IEnumerator PuffDaddy()
    {
        while (isPuffing)
        {
            // Every two seconds while puffing, a puff and its particles appear at a random puff
            // position, rotated −90° and parented to it. Both are destroyed after three seconds.
            int randomPuffLocation = Random.Range(0, puffPositions.Length);
            GameObject newPuff = Instantiate(puff, puffPositions[randomPuffLocation].position, puffPositions[randomPuffLocation].rotation * Quaternion.Euler(0f, 0f, -90f)) as GameObject;
            newPuff.gameObject.name = "puff";
            newPuff.transform.SetParent(puffPositions[randomPuffLocation]);
            StartCoroutine(GrowCollider(newPuff));
            GameObject temp = Instantiate(sandConeParticlesPrefab, puffPositions[randomPuffLocation].position, puffPositions[randomPuffLocation].rotation * Quaternion.Euler(0f, 0f, -90f));
            temp.transform.SetParent(puffPositions[randomPuffLocation]);
            Destroy(temp, 3f);
            Destroy(newPuff, 3f);
            yield return new WaitForSeconds(2f);
        }
    }

    private IEnumerator GrowCollider(GameObject other)
    {
        // Eases the scale toward 1.1 and stops once x passes 1, since Lerp only approaches its
        // target.
        while (other.transform.localScale.x <= 1f)
        {
            other.transform.localScale = Vector3.Lerp(other.transform.localScale, new Vector3(1.1f, 1.1f, 1.1f), Time.deltaTime * 2f);
            yield return 0;
        }
    }

    public override void SetBaseStats()
    {
        base.SetBaseStats();
    }

    public override void LostWeakPoint(float amountLost)
    {
        base.LostWeakPoint(amountLost);
    }
}
