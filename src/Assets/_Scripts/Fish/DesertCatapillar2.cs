/*
 * Drives a sand-spewing enemy that crawls toward a point on its own body, turns toward the player
 * in timed bursts and spits puffs from random vents. Init randomizes its animation speed, movement
 * speed, turn speed and circle distance, sinks every child sprite to sorting order -25 or lower,
 * turns off pathfinding and starts AttackPlayerStart. That coroutine waits a random delay, starts
 * the PuffDaddy loop and sets isAttacking, after which UpdateAI calls AttackPlayer every tick.
 * AttackPlayer alternates steering bursts and straight runs using two timers whose starting values
 * Init saves. OnEnable adds the agent to PolyNavAgent.allAgents and, when hasSwapped is set and
 * the creature is alive, restarts the attack sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
 
public class DesertCatapillar2 : BasePathFindingAI
{
    private bool hasSwapped;
    private float originalAttackTimer;
    private float originalCircleDistance;
    private float originalUpdateSpeedReducer;
    public FishDamage leftHorn;
    public FishDamage rightHorn;
    private SpriteRenderer[] bodyRenderers;
    public GameObject sandConeParticlesPrefab;
    public Transform[] puffPositions;
    public Transform forwardPoint;
    public GameObject puff;
    private bool isPuffing;
    /// <summary>
    /// Copy of the inspector turnLength taken in Init; AttackPlayer refills turnLength from it each
    /// time the turn cycle rearms.
    /// </summary>
    private float turnLengthTemp;
    private float turnTimerTemp;
 
    [Header("Desert Catapillar")]
    private string movementPattern = "circlePlayer";
 
    public float attackTimer = 12f,
           turnLength = 2f,
           turnUpdateTimer = 4f;
 
    public override void Init()
    {
        name = "Sandspewer";
        base.Init();
        animator.speed *= Random.Range(0.8f, 1.2f);
        turnLengthTemp = turnLength;
        turnTimerTemp = turnUpdateTimer;
        nonPathfindingMaxSpeed = nonPathfindingMaxSpeed * Random.Range(0.55f, 1.2f);
        lookAtPlayerSpeed = lookAtPlayerSpeed * Random.Range(0.6f, 1.2f);
        circleDistance = circleDistance * Random.Range(0.55f, 1.2f);
        circleTurnRight = true;
        bodyRenderers = GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < bodyRenderers.Length; i++)
        {
            if (bodyRenderers[i].sortingOrder >= 0)
            {
                // Order 3 becomes -3 - 25 = -28, 0 becomes -25 and -2 becomes -27, so every
                // renderer ends at -25 or lower; negating non-negative orders also reverses their
                // stacking among themselves.
                bodyRenderers[i].sortingOrder = (bodyRenderers[i].sortingOrder * -1) - 25;
            }
            else
            {
                bodyRenderers[i].sortingOrder = bodyRenderers[i].sortingOrder - 25;
            }
        }
        usingPathfinding = false;
        nonPathfindingAcceleration = 100f;
        // isAttacking stays false until this coroutine's random delay ends, so AttackPlayer does
        // not run before then.
        StartCoroutine("AttackPlayerStart");
    }
 
    public override void UpdateAI()
    {
        base.UpdateAI();
        if (isAttacking)
            AttackPlayer();
    }
 
    IEnumerator AttackPlayerStart()
    {
        isAttacking = false;
        // A delay of 0 to 4 seconds keeps instances spawned together from starting to puff in
        // step.
        yield return new WaitForSeconds(Random.Range(0f, 4f));
        isPuffing = true;
        StartCoroutine("PuffDaddy");
        isAttacking = true;
    }
 
    private void AttackPlayer()
    {
        // The seek target is a transform on the creature itself, so it keeps moving along its
        // facing; its heading changes only through CentiLookAtHeading.
        moveDir = PhysicsSeek(forwardPoint.position);
 
        // turnUpdateTimer counts down; when it runs out it is rearmed to 1 to 2 times its saved
        // start (4 s by default gives 4 to 8 s) and turnLength is refilled, which starts a new
        // steering burst.
        if (turnUpdateTimer > 0)
        {
            turnUpdateTimer -= Time.deltaTime * 1f;
        }
        else
        {
            turnUpdateTimer = turnTimerTemp * Random.Range(1f, 2f);
            turnLength = turnLengthTemp;
        }
        // While turnLength is positive (2 s by default after each rearm) the body rotates toward
        // the player; after that it runs straight until the next rearm.
        if (turnLength > 0)
        {
            CentiLookAtHeading();
            turnLength -= Time.deltaTime * 1f;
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
 
    void OnEnable()
    {
        // The attack restart needs both hasSwapped and a living creature; registration in
        // allAgents happens on every enable.
        PolyNavAgent.allAgents.Add(this);
        if (hasSwapped && !isDead)
        {
            usingPathfinding = false;
            StartCoroutine("AttackPlayerStart");
        }
    }
 
    public void CentiLookAtHeading()
    {
        if (!reverseLookDirection)
        {
            lookDir = (player.position - transform.position).normalized;
        }
        else
        {
            lookDir = (transform.position - player.position).normalized;
        }
        euler = transform.eulerAngles;
        // LerpAngle takes the shorter way round, and the -90 offset turns the atan2 angle
        // (measured from +x) into a z rotation where 0 faces +y; the step size of
        // lookAtHeadingSpeed times frame time makes the turn ease in.
        euler.z = Mathf.LerpAngle(euler.z, (Mathf.Atan2(lookDir.y, lookDir.x)) * Mathf.Rad2Deg - 90, lookAtHeadingSpeed * Time.deltaTime);
        transform.eulerAngles = euler;
        lookAtEuler = euler;
    }
 
    IEnumerator PuffDaddy()
    {
        while (isPuffing)
        {
            // The int overload of Random.Range excludes the upper bound, so the index runs from 0
            // to Length - 1; with an empty puffPositions it returns 0 and the indexing throws.
            int randomPuffLocation = Random.Range(0, puffPositions.Length);
            GameObject newPuff = Instantiate(puff, puffPositions[randomPuffLocation].position, puffPositions[randomPuffLocation].rotation) as GameObject;
            newPuff.gameObject.name = "puff";
            // Parenting the puff and its particles to the vent makes them follow the body as it
            // moves and turns; both are destroyed after 3 seconds.
            newPuff.transform.SetParent(puffPositions[randomPuffLocation]);
            StartCoroutine(GrowCollider(newPuff));
            GameObject temp = (GameObject)Instantiate(sandConeParticlesPrefab, puffPositions[randomPuffLocation].position, puffPositions[randomPuffLocation].rotation);
            temp.transform.SetParent(puffPositions[randomPuffLocation]);
            Destroy(temp, 3);
            Destroy(newPuff, 3);
            // Waits 0 to 8 seconds between puffs; the loop runs until isPuffing is cleared.
            yield return new WaitForSeconds(Random.Range(0f, 8f));
        }
    }
 
    IEnumerator GrowCollider(GameObject other)
    {
        // Lerping toward 1.1 rather than 1 lets the x scale actually pass 1 so the loop ends; a
        // puff whose x scale already exceeds 1 is not grown.
        while (other.transform.localScale.x <= 1)
        {
            other.transform.localScale = Vector3.Lerp(other.transform.localScale, new Vector3(1.1f, 1.1f, 1.1f), Time.deltaTime * 2f);
            yield return 0;
        }
    }
}
