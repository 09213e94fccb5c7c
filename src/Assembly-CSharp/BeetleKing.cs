/*
 * Runs a boss beetle that cycles between chasing the player and wandering around them, hops in
 * repeated jump-and-land cycles, and spits out small beetles when the player comes near. Init
 * starts the BettleSwag chase/wander loop. The first UpdateAI frame with isAttacking set restarts
 * that loop and starts the BeetleMovement loop. Each later frame, UpdateAI adjusts mass and
 * turning by distance and speed, runs the spawn timer, and drives the arm animator from flags that
 * DesertBeetleKingColliderNotifier sets. On death, OnDie spawns a stunning explosion trigger, and
 * DeathAnimation widens its collider.
 */
using Pathfinding;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BeetleKing : BasePathFindingAI
{
    /// <summary>
    /// Latches the switch to combat so UpdateAI restarts the coroutines only once; OnEnable also
    /// reads it to decide whether to restart them.
    /// </summary>
    private bool hasSwitched;

    private bool isJumping;

    private bool hasChomped;

    public Animator headAnimator;

    public Animator armsAnimator;

    public GameObject[] piranhaChildren;

    private bool hasSpawnedChildren;

    public Transform piranhaSpawnPoint;

    public GameObject spawnBeetleParticles;

    public GameObject explosionParticles;

    /// <summary>
    /// Set by DesertBeetleKingColliderNotifier from the front trigger; entering either trigger
    /// clears the other flag.
    /// </summary>
    [HideInInspector]
    public bool playerIsInFront;

    [HideInInspector]
    public bool playerIsInBack;

    private CircleCollider2D circleCollider;

    [Header("Beetle Variables")]
    public float attackLength = 12f;

    public float attackCooldown = 8f;

    public float chaseTurnSpeed = 1.25f;

    public float jumpLength = 2f;

    public float waitBetweenJumps = 2f;

    public float jumpSpeed = 12f;

    public float jumpMass = 15f;

    public float landSpeed = 6f;

    public float landMass = 200f;

    /// <summary>
    /// Live spawned beetles; dead ones are pruned before each spawn so that at most five living
    /// ones are counted toward the cap.
    /// </summary>
    private List<Transform> piranhaBabies = new List<Transform>();

    /// <summary>
    /// Countdown in seconds between spawn attempts; it starts at 10 so the first spawn can't happen
    /// in the first ten seconds.
    /// </summary>
    private float enemySpawner = 10f;

    public override void Init()
    {
        base.Init();
        StartCoroutine("BettleSwag");
    }

    public override void UpdateAI()
    {
        base.UpdateAI();
        // isLookingAtHeading is set and both coroutines are started by name, so
        // StopCoroutine("BettleSwag") can cancel the copy Init started before it restarts.
        if (isAttacking && !hasSwitched)
        {
            isLookingAtHeading = true;
            StopCoroutine("BettleSwag");
            StartCoroutine("BettleSwag");
            StartCoroutine("BeetleMovement");
            hasSwitched = true;
        }
        // When the player is very close, the boss becomes heavy and slow to turn, so it can't spin
        // onto a player right beside it.
        if (Vector2.Distance(player.transform.position, base.transform.position) < 2.5f)
        {
            mass = 200f;
            rotateSpeed = 9f;
            lookAtHeadingSpeed = 0.5f;
        }
        // Uses hysteresis: the mouth opens inside 6 units and only resets beyond 7, so a player
        // hovering near one edge doesn't toggle it every frame.
        if (Vector2.Distance(player.transform.position, base.transform.position) < 6f && !hasChomped)
        {
            if (enemySpawner <= 0f)
            {
                // Decrementing i after RemoveAt keeps the index on the element that shifted into
                // the removed slot.
                for (int i = 0; i < piranhaBabies.Count; i++)
                {
                    if (piranhaBabies[i].GetComponent<BasePathFindingAI>().currentHealth <= 0f)
                    {
                        piranhaBabies.RemoveAt(i);
                        i--;
                    }
                }
                if (piranhaBabies.Count < 5)
                {
                    headAnimator.SetBool("OpenMouth", true);
                    headAnimator.SetBool("WiggleIt", false);
                    hasChomped = true;
                    StartCoroutine("SpawnBroodling");
                }
                // The timer resets even when the cap blocks a spawn, so the next check waits
                // another ten seconds.
                enemySpawner = 10f;
            }
        }
        else if (Vector2.Distance(player.transform.position, base.transform.position) > 7f && hasChomped)
        {
            headAnimator.SetBool("OpenMouth", false);
            headAnimator.SetBool("WiggleIt", true);
            hasChomped = false;
        }
        if (enemySpawner > 0f)
        {
            enemySpawner -= Time.deltaTime;
        }
        // With the default jumpSpeed of 12, anything faster than 10.8 damps the beetle the same
        // way being close does.
        if (currentSpeed > jumpSpeed * 0.9f)
        {
            mass = 200f;
            rotateSpeed = 9f;
            lookAtHeadingSpeed = 0.3f;
        }
        // Each side opens its arms at 0.75 speed. On release, Closing is set only if the player
        // isn't held on the other side, and speed drops to 0.5.
        if (playerIsInFront)
        {
            if (!armsAnimator.GetBool("FrontAttack"))
            {
                armsAnimator.SetBool("FrontAttack", true);
                armsAnimator.SetBool("Closing", false);
                armsAnimator.speed = 0.75f;
            }
        }
        else if (!playerIsInFront && armsAnimator.GetBool("FrontAttack"))
        {
            armsAnimator.SetBool("FrontAttack", false);
            if (!playerIsInBack)
            {
                armsAnimator.SetBool("Closing", true);
            }
            armsAnimator.speed = 0.5f;
        }
        if (playerIsInBack)
        {
            if (!armsAnimator.GetBool("BackAttack"))
            {
                armsAnimator.SetBool("BackAttack", true);
                armsAnimator.SetBool("Closing", false);
                armsAnimator.speed = 0.75f;
            }
        }
        else if (!playerIsInBack && armsAnimator.GetBool("BackAttack"))
        {
            armsAnimator.SetBool("BackAttack", false);
            if (!playerIsInFront)
            {
                armsAnimator.SetBool("Closing", true);
            }
            armsAnimator.speed = 0.5f;
        }
    }

    /// <summary>
    /// Chase phase: lookAtHeadingSpeed eases from 0.5 toward 2.1, and the loop stops once it passes
    /// 1.5, since Lerp only approaches 2.1. At 60 fps the first step is about 0.5 + 1.6 × 0.0167 ≈
    /// 0.53. It then chases for attackLength, eases again, wanders around the player for
    /// attackCooldown, and restarts itself unless dead.
    /// </summary>
    private IEnumerator BettleSwag()
    {
        isMovingToRandomPointAroundPlayer = false;
        isChasingAfterPlayer = true;
        aiUpdateTimer = 0f;
        lookAtHeadingSpeed = 0.5f;
        while (lookAtHeadingSpeed < 1.5f)
        {
            lookAtHeadingSpeed = Mathf.Lerp(lookAtHeadingSpeed, 2.1f, Time.deltaTime * 1f);
            yield return 0;
        }
        yield return new WaitForSeconds(attackLength);
        lookAtHeadingSpeed = 0.5f;
        while (lookAtHeadingSpeed < 1.5f)
        {
            lookAtHeadingSpeed = Mathf.Lerp(lookAtHeadingSpeed, 2.1f, Time.deltaTime * 1f);
            yield return 0;
        }
        isChasingAfterPlayer = false;
        isMovingToRandomPointAroundPlayer = true;
        aiUpdateTimer = 7f;
        yield return new WaitForSeconds(attackCooldown);
        if (!isDead)
        {
            StartCoroutine("BettleSwag");
        }
        else
        {
            yield break;
        }
        
    }

    /// <summary>
    /// Jump cycle: the animator winds up from 0.5 until its speed passes 2. Then the beetle becomes
    /// light and fast (jumpSpeed, jumpMass) for jumpLength. After the heading ease-in it becomes
    /// heavy and slow (landSpeed, landMass), the animator slows below 0.75 and the landing
    /// animation plays. It waits waitBetweenJumps and repeats while alive.
    /// </summary>
    private IEnumerator BeetleMovement()
    {
        animator.SetBool("Landing", false);
        animator.SetBool("Jumping", true);
        animator.speed = 0.5f;
        while (animator.speed < 2f)
        {
            animator.speed = Mathf.Lerp(animator.speed, 2.5f, Time.deltaTime * 1.5f);
            yield return 0;
        }
        isJumping = true;
        maxSpeed = jumpSpeed;
        mass = jumpMass;
        rotateSpeed = 12f;
        lookAtHeadingSpeed = 0.5f;
        yield return new WaitForSeconds(jumpLength);
        while (lookAtHeadingSpeed < 1.5f)
        {
            lookAtHeadingSpeed = Mathf.Lerp(lookAtHeadingSpeed, 2f, Time.deltaTime * 2f);
            yield return 0;
        }
        maxSpeed = landSpeed;
        mass = landMass;
        while (animator.speed > 0.75f)
        {
            animator.speed = Mathf.Lerp(animator.speed, 0.5f, Time.deltaTime * 2f);
            yield return 0;
        }
        animator.SetBool("Landing", true);
        animator.SetBool("Jumping", false);
        isJumping = false;
        rotateSpeed = 35f;
        yield return new WaitForSeconds(waitBetweenJumps);
        if (!isDead)
        {
            StartCoroutine("BeetleMovement");
        }
        else
        {
            yield break;
        }
    }

    /// <summary>
    /// The one-second delay lets the mouth-open animation play before the child appears. Only the
    /// first prefab in piranhaChildren is used.
    /// </summary>
    private IEnumerator SpawnBroodling()
    {
        yield return new WaitForSeconds(1f);
        GameObject broodling = Instantiate(piranhaChildren[0], piranhaSpawnPoint.transform.position, piranhaSpawnPoint.transform.rotation) as GameObject;
        broodling.name = "Beetleling";
        Vector2 direction = (piranhaSpawnPoint.position - base.transform.position).normalized;
        // Pushes the child outward along the line from the boss centre through the spawn point.
        broodling.GetComponent<Rigidbody2D>().AddForce(direction * 900f);
        piranhaBabies.Add(broodling.transform);
        GameObject temp = Instantiate(spawnBeetleParticles, piranhaSpawnPoint.position, piranhaSpawnPoint.rotation * Quaternion.Euler(0f, 0f, 90f));
        // Parenting the particles to the spawn point keeps them on the mouth while the boss moves;
        // they are removed after two seconds.
        temp.transform.SetParent(piranhaSpawnPoint);
        Destroy(temp, 2f);
    }

    public override void OnDie()
    {
        base.OnDie();
        // Builds a trigger on layer 11 that stuns for 5 and keeps its collider in circleCollider
        // so DeathAnimation can widen it until the object is destroyed at 1.7 seconds.
        GameObject temp = Instantiate(explosionParticles, base.transform.position, Quaternion.identity) as GameObject;
        temp.AddComponent<CircleCollider2D>();
        temp.GetComponent<CircleCollider2D>().isTrigger = true;
        temp.layer = 11;
        temp.gameObject.name = "Explosion";
        temp.AddComponent<DealStun>().stunDamage = 5f;
        circleCollider = temp.GetComponent<CircleCollider2D>();
        Destroy(temp, 1.7f);
    }

    /// <summary>
    /// Unity stops a behaviour's coroutines when its object is disabled, so they are restarted here
    /// if combat had begun and the boss is alive.
    /// </summary>
    private void OnEnable()
    {
        PolyNavAgent.allAgents.Add(this);
        if (hasSwitched && !isDead)
        {
            StartCoroutine("BettleSwag");
            StartCoroutine("BeetleMovement");
        }
    }
    public override void DeathAnimation()
    {
        base.DeathAnimation();
        GrowCollider(circleCollider);
    }

    /// <summary>
    /// Adds 3 × Time.deltaTime to the stored explosion collider's radius on each call; it does
    /// nothing before OnDie has set it.
    /// </summary>
    private void GrowCollider(CircleCollider2D collider)
    {
        if (collider != null)
        {
            circleCollider.radius += Time.deltaTime * 3f;
        }
    }
}
