/*
 * Runs a queen beetle that follows the same chase/wander and jump/land coroutine cycles as
 * BeetleKing but turns more slowly and spawns nothing while alive. Instead, the beetles in
 * piranhaChildren sit inside its body, and when it dies they are cloned as live enemies while its
 * gut skin is swapped for loose gut parts. Proximity changes only the head animation speed. OnDie
 * creates a stunning explosion trigger, which DeathAnimation widens.
 */
using Pathfinding;
using System.Collections;
using UnityEngine;

public class BeetleQueen : BasePathFindingAI
{
    private bool hasSwitched;

    private bool isJumping;

    private bool hasChomped;

    /// <summary>
    /// Shown and detached on death; gutSkin is hidden at the same time.
    /// </summary>
    public GameObject gutParts;

    public GameObject gutSkin;

    public Animator headAnimator;

    /// <summary>
    /// Beetles placed in the queen's body; they stay inert until DeathAnimation clones them into
    /// active enemies.
    /// </summary>
    public GameObject[] piranhaChildren;

    public GameObject explosionParticles;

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

    public override void Init()
    {
        base.Init();
        StartCoroutine("BettleSwag");
    }

    public override void UpdateAI()
    {
        base.UpdateAI();
        if (isAttacking && !hasSwitched)
        {
            isLookingAtHeading = true;
            StopCoroutine("BettleSwag");
            StartCoroutine("BettleSwag");
            StartCoroutine("BeetleMovement");
            hasSwitched = true;
        }
        if (Vector2.Distance(player.transform.position, base.transform.position) < 2.5f)
        {
            mass = 200f;
            rotateSpeed = 5f;
            lookAtHeadingSpeed = 0.4f;
        }
        // Inside 6 units the head animates at full speed, and beyond 7 it nearly stops at 0.1. The
        // gap keeps it from flickering at one distance.
        if (Vector2.Distance(player.transform.position, base.transform.position) < 6f && !hasChomped)
        {
            headAnimator.speed = 1f;
            hasChomped = true;
        }
        else if (Vector2.Distance(player.transform.position, base.transform.position) > 7f && hasChomped)
        {
            headAnimator.speed = 0.1f;
            hasChomped = false;
        }
        // With the default jumpSpeed of 12, speeds above 10.8 make the queen heavy and slow to
        // turn.
        if (currentSpeed > jumpSpeed * 0.9f)
        {
            mass = 200f;
            rotateSpeed = 5f;
            lookAtHeadingSpeed = 0.3f;
        }
    }

    /// <summary>
    /// Same cycle as the king's, but it eases from 0.5 toward 2.5 at twice the rate and stops once
    /// it passes 2.
    /// </summary>
    private IEnumerator BettleSwag()
    {
        isMovingToRandomPointAroundPlayer = false;
        isChasingAfterPlayer = true;
        aiUpdateTimer = 0f;
        lookAtHeadingSpeed = 0.5f;
        while (lookAtHeadingSpeed < 2f)
        {
            lookAtHeadingSpeed = Mathf.Lerp(lookAtHeadingSpeed, 2.5f, Time.deltaTime * 2f);
            yield return 0;
        }
        yield return new WaitForSeconds(attackLength);
        lookAtHeadingSpeed = 0.5f;
        while (lookAtHeadingSpeed < 2f)
        {
            lookAtHeadingSpeed = Mathf.Lerp(lookAtHeadingSpeed, 2.5f, Time.deltaTime * 2f);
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
    /// Jump cycle as in BeetleKing, but with a turn speed of 7.5 while airborne and a heading ease
    /// toward 2.5 that ends above 2.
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
        rotateSpeed = 7.5f;
        lookAtHeadingSpeed = 0.5f;
        yield return new WaitForSeconds(jumpLength);
        while (lookAtHeadingSpeed < 2f)
        {
            lookAtHeadingSpeed = Mathf.Lerp(lookAtHeadingSpeed, 2.5f, Time.deltaTime * 3f);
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
    /// Restarts the coroutines Unity stopped when the object was disabled, if combat had begun and
    /// the queen is alive.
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
        // Each non-null child is cloned at its own pose with its collider and AI enabled and a
        // light gravity-free Rigidbody2D, and the inert original is destroyed. Once those destroys
        // take effect, repeat calls find the slots null and skip them.
        if (currentHealth <= 0f)
        {
            for (int i = 0; i < piranhaChildren.Length; i++)
            {
                if (piranhaChildren[i] != null)
                {
                    GameObject broodling = Instantiate(piranhaChildren[i].gameObject, piranhaChildren[i].transform.position, piranhaChildren[i].transform.rotation) as GameObject;
                    broodling.GetComponent<Collider2D>().enabled = true;
                    broodling.GetComponent<BasePathFindingAI>().enabled = true;
                    broodling.AddComponent<Rigidbody2D>().mass = 0.1f;
                    broodling.GetComponent<Rigidbody2D>().gravityScale = 0;
                    Destroy(piranhaChildren[i].gameObject);
                }
            }
            gutSkin.SetActive(false);
            gutParts.SetActive(true);
            // Unparenting the gut parts takes them out of the queen's hierarchy, so they no longer
            // follow or get destroyed with it.
            gutParts.transform.parent = null;
        }
    }
    /// <summary>
    /// Grows the stored explosion collider by 3 × Time.deltaTime per call; it is skipped until
    /// OnDie has set it.
    /// </summary>
    private void GrowCollider(CircleCollider2D collider)
    {
        if (collider != null)
        {
            circleCollider.radius += Time.deltaTime * 3f;
        }
    }

    public override void OnDie()
    {
        base.OnDie();
        // Trigger on layer 11 with a 5-point stun; it is kept in circleCollider for DeathAnimation
        // and destroyed after 1.7 seconds.
        GameObject temp = Instantiate(explosionParticles, base.transform.position, Quaternion.identity) as GameObject;
        temp.AddComponent<CircleCollider2D>();
        temp.GetComponent<CircleCollider2D>().isTrigger = true;
        temp.layer = 11;
        temp.gameObject.name = "Explosion";
        temp.AddComponent<DealStun>().stunDamage = 5f;
        circleCollider = temp.GetComponent<CircleCollider2D>();
        Destroy(temp, 1.7f);
    }


}
