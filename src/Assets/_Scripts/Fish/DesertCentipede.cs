/*
 * Drives a crawling enemy that moves toward a point ahead of itself and turns toward the player in
 * timed bursts. Init gives each child Animator its own speed, saves the starting turn timers,
 * sinks all sprites to sorting order -25 or lower and disables pathfinding. isAttacking is not set
 * in this class; once it is true, UpdateAI calls AttackPlayer each tick.
 */
using UnityEngine;
 
public class DesertCentipede : BasePathFindingAI
{
    [Header("Desert Centipede")]
    private Animator[] legAnimators;
    private SpriteRenderer[] bodyRenderers;
    public Transform forwardPoint;
    private Vector3 lookPoint;
    public float turnLengthTemp;
    private float turnTimerTemp;
    public float turnUpdateTimer = 6f,
           turnLength = 1;
 
    public override void Init()
    {
        name = "Sandwrither";
        base.Init();
        legAnimators = GetComponentsInChildren<Animator>();
        for (int i = 0; i < legAnimators.Length; i++)
        {
            // Each Animator gets its own speed between 1.5 and 2.5, so the legs move out of step
            // with one another.
            legAnimators[i].speed = Random.Range(1.5f, 2.5f);
        }
        turnLengthTemp = turnLength;
        turnTimerTemp = turnUpdateTimer;
        bodyRenderers = GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < bodyRenderers.Length; i++)
        {
            if (bodyRenderers[i].sortingOrder >= 0)
            {
                bodyRenderers[i].sortingOrder = (bodyRenderers[i].sortingOrder * -1) - 25;
            }
            else
            {
                bodyRenderers[i].sortingOrder = bodyRenderers[i].sortingOrder - 25;
            }
        }
        usingPathfinding = false;
        nonPathfindingAcceleration = 100f;
    }
 
    public override void UpdateAI()
    {
        base.UpdateAI();
        if (isAttacking)
            AttackPlayer();
    }
 
    private void AttackPlayer()
    {
        moveDir = PhysicsSeek(forwardPoint.position);
 
        if (turnUpdateTimer > 0)
        {
            turnUpdateTimer -= Time.deltaTime * 1f;
        }
        else
        {
            // With the default 6 s start, the rearmed gap is 6 to 12 s, and each rearm refills
            // turnLength to its saved 1 s.
            turnUpdateTimer = turnTimerTemp * Random.Range(1f, 2f);
            turnLength = turnLengthTemp;
        }
        if (turnLength > 0)
        {
            // Rotation happens only during the burst; between bursts the seek point ahead of the
            // body keeps it moving straight.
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
 
    public void CentiLookAtHeading()
    {
        if (!reverseLookDirection)
        {
            lookDir = (player.position - transform.position).normalized;
        }
        else
        {
            lookDir = (-player.position - transform.position).normalized;
        }
        euler = transform.eulerAngles;
        // The -90 shifts the atan2 angle so z = 0 faces +y; LerpAngle eases toward it at a rate
        // set by lookAtHeadingSpeed.
        euler.z = Mathf.LerpAngle(euler.z, (Mathf.Atan2(lookDir.y, lookDir.x)) * Mathf.Rad2Deg - 90, lookAtHeadingSpeed * Time.deltaTime);
        transform.eulerAngles = euler;
        lookAtEuler = euler;
    }
}
