/*
 * Runs a boss whose animations stay frozen until it is first damaged, and which then hops toward
 * the player and attacks whichever side the player is on. Four side flags are written by
 * DesertElderCollider1 zones and read each tick in AttackPlayer, whose first call starts the
 * self-restarting BeetleMovement jump loop. Front attacks swing both arms and, with fewer than 10
 * live minions, spit two from the mouth; back attacks swing down and start OpenAndFire, which
 * launches one minion per remaining spawn point. Once those points are gone the sack drops, and on
 * death any minions waiting in the sack are released.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
 
public class DesertElderFish1 : BasePathFindingAI
{
    [Header("Elder Fish")]
    public Animator leftArm;
    public Animator rightArm;
    public Animator headAnimator;
    private bool isJumping;
    /// <summary>
    /// The four side flags are written by the DesertElderCollider1 trigger zones and read in
    /// AttackPlayer.
    /// </summary>
    [HideInInspector]
    public bool playerIsInFront;
    [HideInInspector]
    public bool playerIsInBack;
    [HideInInspector]
    public bool playerIsInLeft;
    [HideInInspector]
    public bool playerIsInRight;
    private bool hasSwitched;
    /// <summary>
    /// Per-side cooldowns: each is set to 10 s when that side attacks and counted down at the end
    /// of every AttackPlayer call.
    /// </summary>
    private float frontAttackTimer;
    private float backAttackTimer;
    private float leftAttackTimer;
    private float rightAttackTimer;
    public GameObject[] piranhaChildren;
    public GameObject spawnBeetleParticles;
    public Transform piranhaSpawnPoint;
    /// <summary>
    /// Set to 6 by OpenAndFire and added to the pause after the next landing in BeetleMovement,
    /// then reset to 0.
    /// </summary>
    private float extraWaitTime;
    /// <summary>
    /// Transforms of every minion spawned by this boss; dead ones are pruned before a front or back
    /// attack checks the cap of 10.
    /// </summary>
    private List<Transform> piranhaBabies = new List<Transform>();
    /// <summary>
    /// Launch points for OpenAndFire; entries whose parent is inactive are removed, and an empty
    /// list releases the sack.
    /// </summary>
    public List<Transform> pussSpawnPoints;
    public Transform sack;
    public Transform sackParts;
    /// <summary>
    /// Guards UnleashThySack so the sack drops only once.
    /// </summary>
    private bool sackUnleashed;
    private bool headRetracted;
    public Transform head;
    private bool hasFlipped;
    /// <summary>
    /// Set 2.5 s after the head retracts; from then on front attacks no longer fire.
    /// </summary>
    private bool mouthClosed;
    /// <summary>
    /// Objects inside the sack that DeathAnimation clones as live minions and then destroys.
    /// </summary>
    public GameObject[] piranhaSpawnedAtDeath;
    public float attackLength = 12,
           attackCooldown = 8,
           chaseTurnSpeed = 1.25f,
           jumpLength = 2,
           waitBetweenJumps = 2,
           jumpSpeed = 12,
           jumpMass = 15,
           landSpeed = 6,
           landMass = 200;
 
    public override void Init()
    {
        // All four animators start frozen; UpdateAI restarts them on the first damage.
        animator.speed = 0f;
        headAnimator.speed = 0f;
        leftArm.speed = 0f;
        rightArm.speed = 0f;
        isBoss = true;
        base.Init();
        // Health is reset to full after base.Init, so the first-damage check in UpdateAI stays
        // false until the boss is actually hit.
        currentHealth = maxHealth;
        name = "Queen Verminess";
    }
 
    public override void UpdateAI()
    {
        base.UpdateAI();
        // hasFlipped makes this wake-up run once; the arms resume at 0.6 speed, slower than the
        // body and head.
        if (currentHealth < maxHealth && !hasFlipped)
        {
            hasFlipped = true;
            animator.speed = 1f;
            headAnimator.speed = 1f;
            leftArm.speed = 0.6f;
            rightArm.speed = 0.6f;
        }
        if (isAttacking)
            AttackPlayer();
    }
 
    IEnumerator RetractHead()
    {
        headAnimator.SetBool("OpenMouth", false);
        headAnimator.SetBool("WiggleIt", false);
        headAnimator.SetBool("HideHead", true);
        // After 2.5 s for the hide animation, mouthClosed blocks front attacks and the head
        // animator is switched off.
        yield return new WaitForSeconds(2.5f);
        mouthClosed = true;
        headAnimator.enabled = false;
    }
 
    private void AttackPlayer()
    {
        // Health must fall strictly below 70% (with a max of 100, 70 does not qualify but 69.9
        // does); headRetracted makes the retract run once.
        if (currentHealth < maxHealth * 0.7f && !headRetracted)
        {
            StartCoroutine("RetractHead");
            headRetracted = true;
        }
        // Only the first call starts BeetleMovement; after that the coroutine restarts itself
        // after each landing.
        if (!hasSwitched)
        {
            isLookingAtHeading = true;
            isChasingAfterPlayer = true;
            StartCoroutine("BeetleMovement");
            hasSwitched = true;
        }
        // Left is checked before right, so if both flags were set only the left arm would swipe
        // this tick; no attack starts while isJumping is true.
        if (playerIsInLeft && leftAttackTimer <= 0 && !isJumping)
        {
            leftAttackTimer = 10;
            // If the arm object is inactive the swipe is skipped, but the 10 s cooldown is still
            // spent.
            if (leftArm.isActiveAndEnabled)
            {
                leftArm.SetBool("SideSwipe", true);
                leftArm.SetBool("Open", false);
                leftArm.SetBool("Close", false);
                leftArm.SetBool("ForwardSwipe", false);
                leftArm.SetBool("DownSwipe", false);
            }
        }
        else if (playerIsInRight && rightAttackTimer <= 0 && !isJumping)
        {
            rightAttackTimer = 10;
            if (rightArm.isActiveAndEnabled)
            {
                rightArm.SetBool("SideSwipe", true);
                rightArm.SetBool("Open", false);
                rightArm.SetBool("Close", false);
                rightArm.SetBool("ForwardSwipe", false);
                rightArm.SetBool("DownSwipe", false);
            }
        }
        // Front and back form a separate if/else from left and right, so a side swipe and a front
        // or back attack can start on the same tick.
        if (playerIsInFront && frontAttackTimer <= 0 && !isJumping && !mouthClosed)
        {
            frontAttackTimer = 10;
            if (rightArm.isActiveAndEnabled)
            {
                rightArm.SetBool("SideSwipe", false);
                rightArm.SetBool("Open", false);
                rightArm.SetBool("Close", false);
                rightArm.SetBool("ForwardSwipe", true);
                rightArm.SetBool("DownSwipe", false);
            }
            
            if (leftArm.isActiveAndEnabled)
            {
                leftArm.SetBool("SideSwipe", false);
                leftArm.SetBool("Open", false);
                leftArm.SetBool("Close", false);
                leftArm.SetBool("ForwardSwipe", true);
                leftArm.SetBool("DownSwipe", false);
            }
            // Removing at i and stepping i back keeps the loop from skipping the element that
            // shifts into index i.
            for (int i = 0; i < piranhaBabies.Count; i++)
            {
                if (piranhaBabies[i].GetComponent<BasePathFindingAI>().currentHealth <= 0)
                {
                    piranhaBabies.RemoveAt(i);
                    i--;
                }
            }
            // The cap counts only live minions, and SpawnBroodling adds 2, so with 9 alive the
            // list can reach 11.
            if (piranhaBabies.Count < 10)
            {
                headAnimator.SetBool("OpenMouth", true);
                headAnimator.SetBool("WiggleIt", false);
                StartCoroutine("SpawnBroodling");
            }
        }
        else if (playerIsInBack && backAttackTimer <= 0 && !isJumping)
        {
            backAttackTimer = 10;
            rightArm.SetBool("SideSwipe", false);
            rightArm.SetBool("Open", false);
            rightArm.SetBool("Close", false);
            rightArm.SetBool("ForwardSwipe", false);
            rightArm.SetBool("DownSwipe", true);
            leftArm.SetBool("SideSwipe", false);
            leftArm.SetBool("Open", false);
            leftArm.SetBool("Close", false);
            leftArm.SetBool("ForwardSwipe", false);
            leftArm.SetBool("DownSwipe", true);
            for (int i = 0; i < piranhaBabies.Count; i++)
            {
                if (piranhaBabies[i].GetComponent<BasePathFindingAI>().currentHealth <= 0)
                {
                    piranhaBabies.RemoveAt(i);
                    i--;
                }
            }
            // The cap only gates whether OpenAndFire starts; the coroutine then launches one
            // minion per remaining spawn point, whatever the count.
            if (piranhaBabies.Count < 10)
            {
                StartCoroutine("OpenAndFire");
            }
        }
        // Each timer keeps counting down only while it is at or above zero, so it settles just
        // below zero, which the <= 0 checks accept.
        if (frontAttackTimer >= 0)
            frontAttackTimer -= Time.deltaTime * 1f;
        if (backAttackTimer >= 0)
            backAttackTimer -= Time.deltaTime * 1f;
        if (leftAttackTimer >= 0)
            leftAttackTimer -= Time.deltaTime * 1f;
        if (rightAttackTimer >= 0)
            rightAttackTimer -= Time.deltaTime * 1f;
    }
 
    /// <summary>
    /// Switches from roaming to chasing with aiUpdateTimer at 0, eases the turn rate up from 0.25
    /// until it passes 0.6, chases for attackLength seconds, then roams with aiUpdateTimer at 20
    /// for attackCooldown seconds and restarts itself while the boss is alive.
    /// </summary>
    IEnumerator BettleSwag()
    {
        isMovingToRandomPointAroundPlayer = false;
        isChasingAfterPlayer = true;
        aiUpdateTimer = 0;
        lookAtHeadingSpeed = 0.25f;
        while (lookAtHeadingSpeed < 0.6f)
        {
            lookAtHeadingSpeed = Mathf.Lerp(lookAtHeadingSpeed, 0.7f, Time.deltaTime * 0.75f);
            yield return 0;
        }
        yield return new WaitForSeconds(attackLength);
        while (lookAtHeadingSpeed < 0.6f)
        {
            lookAtHeadingSpeed = Mathf.Lerp(lookAtHeadingSpeed, 0.7f, Time.deltaTime * 0.75f);
            yield return 0;
        }
        isChasingAfterPlayer = false;
        isMovingToRandomPointAroundPlayer = true;
        aiUpdateTimer = 20;
        yield return new WaitForSeconds(attackCooldown);
        if (!isDead) StartCoroutine("BettleSwag");
        else yield break;
    }
 
    /// <summary>
    /// One hop: the body animation speeds up from 0.5 to past 3, the arms close and the turn rate
    /// eases from 0.25 to past 0.7; then for jumpLength seconds the boss moves fast and light
    /// (jumpSpeed, jumpMass) before switching to the slow, heavy landing values. The animation then
    /// slows below 1, landing plays, and after waitBetweenJumps plus extraWaitTime the coroutine
    /// restarts itself unless the boss is dead.
    /// </summary>
    IEnumerator BeetleMovement()
    {
        animator.SetBool("Landing", false);
        animator.SetBool("Jumping", true);
        animator.SetBool("Open", false);
        // isJumping blocks every AttackPlayer attack until the landing step clears it.
        isJumping = true;
        animator.speed = 0.5f;
        lookAtHeadingSpeed = 0.25f;
        while (animator.speed < 3f)
        {
            // Lerping toward 3.1 rather than 3 lets the speed pass the loop's threshold so it
            // ends; the later slowdown uses 0.8 against a threshold of 1 for the same reason.
            animator.speed = Mathf.Lerp(animator.speed, 3.1f, Time.deltaTime * 1.5f);
            yield return 0;
        }
        rightArm.SetBool("SideSwipe", false);
        rightArm.SetBool("Open", false);
        rightArm.SetBool("Close", true);
        rightArm.SetBool("ForwardSwipe", false);
        rightArm.SetBool("DownSwipe", false);
        leftArm.SetBool("SideSwipe", false);
        leftArm.SetBool("Open", false);
        leftArm.SetBool("Close", true);
        leftArm.SetBool("ForwardSwipe", false);
        leftArm.SetBool("DownSwipe", false);
        rotateSpeed = 8;
        while (lookAtHeadingSpeed < 0.7f)
        {
            lookAtHeadingSpeed = Mathf.Lerp(lookAtHeadingSpeed, 1, Time.deltaTime * 0.4f);
            yield return 0;
        }
        maxSpeed = jumpSpeed;
        mass = jumpMass;
        rotateSpeed = 6;
        lookAtHeadingSpeed = 0.5f;
        yield return new WaitForSeconds(jumpLength);
        lookAtHeadingSpeed = 0.05f;
        maxSpeed = landSpeed;
        mass = landMass;
        while (animator.speed > 1f)
        {
            animator.speed = Mathf.Lerp(animator.speed, 0.8f, Time.deltaTime * 2f);
            yield return 0;
        }
        animator.SetBool("Landing", true);
        animator.SetBool("Jumping", false);
        animator.SetBool("Open", false);
        isJumping = false;
        rotateSpeed = 13;
        // With defaults this is 2 s, or 8 s after OpenAndFire has set extraWaitTime to 6.
        yield return new WaitForSeconds(waitBetweenJumps + extraWaitTime);
        extraWaitTime = 0;
        if (!isDead) StartCoroutine("BeetleMovement");
        else yield break;
    }
 
    IEnumerator OpenAndFire()
    {
        // The extra 6 s is added to the pause after the next landing.
        extraWaitTime = 6;
        animator.SetBool("Landing", false);
        animator.SetBool("Jumping", false);
        animator.SetBool("Open", true);
        yield return new WaitForSeconds(4f);
        // Points whose parent object was deactivated are dropped for good; removing at e and
        // stepping e back keeps the next entry from being skipped.
        for (int e = 0; e < pussSpawnPoints.Count; e++)
        {
            if (!pussSpawnPoints[e].transform.parent.gameObject.activeSelf)
            {
                pussSpawnPoints.RemoveAt(e);
                e--;
            }
        }
        for (int i = 0; i < pussSpawnPoints.Count; i++)
        {
            // For each point the parent bounces, then after 0.25 s a minion is fired outward from
            // the body's center with a force of 1000 to 1599, because the int overload of
            // Random.Range excludes 1600.
            StartCoroutine(BouncePussy(pussSpawnPoints[i].parent));
            yield return new WaitForSeconds(0.25f);
            GameObject broodling = Instantiate(piranhaChildren[0], pussSpawnPoints[i].position, pussSpawnPoints[i].rotation) as GameObject;
            broodling.name = "Beetleling";
            Vector3 dir = (pussSpawnPoints[i].position - transform.position).normalized;
            Vector2 direction = new Vector2(dir.x, dir.y);
            broodling.transform.eulerAngles = direction;
            float force = Random.Range(1000, 1600);
            broodling.GetComponent<Rigidbody2D>().AddForce(direction * force);
            piranhaBabies.Add(broodling.transform);
            Vector3 euler = broodling.transform.eulerAngles;
            // The z rotation is set so the minion's +y axis faces its launch direction, using the
            // same -90 offset as the heading code.
            euler.z = (Mathf.Atan2(direction.y, direction.x)) * Mathf.Rad2Deg - 90;
            broodling.transform.eulerAngles = euler;
            GameObject temp = (GameObject)Instantiate(spawnBeetleParticles, pussSpawnPoints[i].position, pussSpawnPoints[i].rotation);
            temp.transform.SetParent(piranhaSpawnPoint);
            Destroy(temp, 2);
        }
        // The sack drops only when no spawn points remain, and sackUnleashed limits this to once.
        if (pussSpawnPoints.Count <= 0 && !sackUnleashed)
        {
            sackUnleashed = true;
            StartCoroutine("UnleashThySack");
        }
        yield return new WaitForSeconds(4f);
        animator.SetBool("Landing", true);
        animator.SetBool("Jumping", false);
        animator.SetBool("Open", false);
    }
 
    /// <summary>
    /// After 2 s, animates the sack's local y for 3 s as perc minus moveLocation, with x and z held
    /// at 0.
    /// </summary>
    IEnumerator UnleashThySack()
    {
        yield return new WaitForSeconds(2f);
 
        float lerpTimer = 0;
        float lerpTime = 3;
        float moveLocation = 0;
        Vector3 startPosition = sack.localPosition;
        Vector3 targetPosition = new Vector3(0, -1.43f, 0);
        while (lerpTimer < lerpTime)
        {
 
            lerpTimer += Time.deltaTime * 1;
            float perc = lerpTimer / lerpTime;
            float factor = 0.15f;
            // perc is a decaying sine: 0 at the start (sin(-π/2) + 1) and about 1.008 at the end.
            // Meanwhile moveLocation eases toward 2.15 and reaches about 2.145, so the sack
            // wobbles as it sinks to near y = -1.14.
            perc = Mathf.Pow(2f, -6f * perc) * Mathf.Sin((perc - factor / 4f) * (2f * Mathf.PI) / factor) + 1f;
            moveLocation = Mathf.Lerp(moveLocation, 2.15f, Time.deltaTime * 2) ;
            sack.localPosition = new Vector3(0, perc - moveLocation, 0);
            yield return 0;
 
        }
        yield return 0;
    }
 
    /// <summary>
    /// Scales the given transform toward 1.15 on x and y over 1 s, then swaps start and target and
    /// lerps linearly back to the original scale over a second 1 s.
    /// </summary>
    IEnumerator BouncePussy(Transform pussy)
    {
        float lerpTimer = 0;
        float lerpTime = 1;
        Vector3 startScale = pussy.transform.localScale;
        Vector3 targetScale = new Vector3(1.15f, 1.15f, 1);
        bool isFinished = false;
        while (lerpTimer < lerpTime)
        {
            lerpTimer += Time.deltaTime * 1;
            float perc = lerpTimer / lerpTime;
            if (!isFinished)
            {
                float factor = 0.15f;
                // This elastic curve rises from about 0 and swings around 1; Vector3.Lerp clamps
                // its t to 0..1, so overshoots hold at the target scale and only the dips below it
                // show.
                perc = Mathf.Pow(2f, -10f * perc) * Mathf.Sin((perc - factor / 4f) * (2f * Mathf.PI) / factor) + 1f;
            }
                Vector3 currentScale = Vector3.Lerp(startScale, targetScale, perc);
            pussy.localScale = currentScale;
            if (lerpTimer >= lerpTime && !isFinished)
            {
                isFinished = true;
                lerpTimer = 0;
                Vector3 tempTargetScale = startScale;
                startScale = targetScale;
                targetScale = tempTargetScale;
            }
            yield return 0;
        }
    }
 
    /// <summary>
    /// Starts 1.4 s after the mouth is set to open, fires two minions 0.3 s apart from
    /// piranhaSpawnPoint, each pushed away from the body's center with a force of 1000 to 1599.
    /// After 2 more seconds it closes the mouth and sets the wiggle animation.
    /// </summary>
    IEnumerator SpawnBroodling()
    {
        yield return new WaitForSeconds(1.4f);
        for (int i = 0; i < 2; i++)
        {
            GameObject broodling = Instantiate(piranhaChildren[0], piranhaSpawnPoint.transform.position, piranhaSpawnPoint.transform.rotation) as GameObject;
            broodling.name = "Beetleling";
            Vector2 direction = (piranhaSpawnPoint.position - transform.position).normalized;
            float force = Random.Range(1000, 1600);
            broodling.GetComponent<Rigidbody2D>().AddForce(direction * force);
            piranhaBabies.Add(broodling.transform);
            GameObject temp = (GameObject)Instantiate(spawnBeetleParticles, piranhaSpawnPoint.position, piranhaSpawnPoint.rotation);
            temp.transform.SetParent(piranhaSpawnPoint);
            Destroy(temp, 2);
            yield return new WaitForSeconds(0.3f);
        }
        yield return new WaitForSeconds(2);
        headAnimator.SetBool("OpenMouth", false);
        headAnimator.SetBool("WiggleIt", true);
    }
 
    /// <summary>
    /// If the sack is still active at death, each object in it is cloned in place, given an enabled
    /// collider, a 0.1-mass gravity-free Rigidbody2D and active attacking AI, drawn 30 sorting
    /// orders lower, and then the original is destroyed. The sack is then replaced by its loose
    /// parts, which are detached from the boss.
    /// </summary>
    public override void DeathAnimation()
    {
        if (currentHealth <= 0)
        {
            if (sack.gameObject.activeSelf)
            {
                for (int i = 0; i < piranhaSpawnedAtDeath.Length; i++)
                {
                    if (piranhaSpawnedAtDeath[i].gameObject != null)
                    {
                        GameObject newPiranha = Instantiate(piranhaSpawnedAtDeath[i].gameObject, piranhaSpawnedAtDeath[i].transform.position, piranhaSpawnedAtDeath[i].transform.rotation) as GameObject;
                        newPiranha.GetComponent<Collider2D>().enabled = true;
                        newPiranha.AddComponent<Rigidbody2D>().mass = 0.1f;
                        newPiranha.GetComponent<Rigidbody2D>().gravityScale = 0f;
                        newPiranha.GetComponent<BasePathFindingAI>().enabled = true;
                        newPiranha.GetComponent<BasePathFindingAI>().isAttacking = true;
                        newPiranha.name = "Beetleling";
                        SpriteRenderer[] piranhaRenderers = newPiranha.GetComponentsInChildren<SpriteRenderer>();
                        for (int j = 0; j < piranhaRenderers.Length; j++)
                        {
                            piranhaRenderers[j].sortingOrder -= 30;
                        }
                        Destroy(piranhaSpawnedAtDeath[i].gameObject);
                    }
                }
                sackParts.transform.position = sack.transform.position;
                sack.gameObject.SetActive(false);
                sackParts.gameObject.SetActive(true);
                sackParts.gameObject.transform.parent = null;
            }
        }
        base.DeathAnimation();
    }
}
