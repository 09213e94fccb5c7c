/*
 * Drives an enemy that repeatedly closes on the player, stops to burst-fire for attackLength
 * seconds once within distanceToAttack, and then flees at fleeSpeed for fleeLength seconds.
 * DrakeAI runs on every AI update, branches on the movementPattern string and sets movement and
 * firing flags inherited from BasePathFindingAI. CycleAnimations only times the attack sound and
 * animation. Both timers are refilled from copies saved in Init.
 */
using System.Collections;
using UnityEngine;

public class CrystalDrake : BasePathFindingAI
{
    [Header("Crystal Drake")]
    public float distanceToAttack;

    private float tempAttackLength;

    private float tempFleeLength;

    /// <summary>
    /// Set when an attack begins so it triggers once per cycle; the end of the flee phase clears
    /// it.
    /// </summary>
    private bool attack;

    private string movementPattern = "moveTowardsPlayer";

    public float attackLength = 3f;

    public float fleeSpeed = 4f;

    public float fleeLength = 6f;

    private string[] sfx = new string[2] { "VO/Enemies/CrystalBiome/CrystalDrake/CrystalDrake_death", "VO/Enemies/CrystalBiome/CrystalDrake/CrystalDrake_attack" };

    public override void Init()
    {
        base.Init();
        isLookingAtHeading = true;
        tempAttackLength = attackLength;
        tempFleeLength = fleeLength;
        AudioManager.Generate(base.gameObject, sfx, shouldSync: true);
    }

    public override void UpdateAI()
    {
        base.UpdateAI();
        DrakeAI();
    }

    private void DrakeAI()
    {
        if (movementPattern == "moveTowardsPlayer")
        {
            isChasingAfterPlayer = true;
            if (Vector2.Distance(base.transform.position, player.transform.position) < distanceToAttack && !attack)
            {
                isLookingAtPlayer = true;
                isLookingAtHeading = false;
                isFiringProjectiles = true;
                // Burst mode together with isFiringProjectiles lets the base class fire; both are
                // cleared when the attack timer runs out.
                isBurstFiring = true;
                usingPathfinding = false;
                moveDir = Vector2.zero;
                StartCoroutine("CycleAnimations");
                attack = true;
            }
            // Counts only while firing, so with attackLength 3 the drake holds still and fires for
            // about three seconds.
            if (attackLength >= 0f && isFiringProjectiles)
            {
                attackLength -= Time.deltaTime * 1f;
            }
            // The firing flags are cleared on the same frame the phase switches to fleeing.
            if (attackLength <= 0f)
            {
                isFiringProjectiles = false;
                isBurstFiring = false;
                attackLength = tempAttackLength;
                movementPattern = "moveAwayFromPlayer";
            }
            return;
        }
        if (movementPattern == "moveAwayFromPlayer")
        {
            reverseLookDirection = true;
            isLookingAtPlayer = false;
            isLookingAtHeading = true;
            maxSpeed = fleeSpeed;
            usingPathfinding = true;
            isChasingAfterPlayer = false;
            isRunningFromPlayer = true;
            // The reset in the else branch happens on the first frame after the timer drops below
            // zero, and it refills fleeLength from its saved copy.
            if (fleeLength >= 0f)
            {
                fleeLength -= Time.deltaTime * 1f;
            }
            else if (fleeLength <= 0f)
            {
                projectileCooldown = projectileCooldownTemp;
                attack = false;
                isRunningFromPlayer = false;
                isLookingAtPlayer = false;
                reverseLookDirection = false;
                movementPattern = "moveTowardsPlayer";
                maxSpeed = temporaryMaxSpeed;
                fleeLength = tempFleeLength;
            }
        }
    }

    /// <summary>
    /// The attack sound and animation start 0.85 s after the attack begins, and the animation stops
    /// 1.5 s after that.
    /// </summary>
    private IEnumerator CycleAnimations()
    {
        yield return new WaitForSeconds(0.85f);
        AudioManager.Play(base.gameObject, "VO/Enemies/CrystalBiome/CrystalDrake/CrystalDrake_attack");
        animator.SetBool("isAttacking", value: true);
        yield return new WaitForSeconds(1.5f);
        animator.SetBool("isAttacking", value: false);
    }

    public override void SetBaseStats()
    {
        base.SetBaseStats();
        // Example: a speed variation of -25 scales a flee speed of 4 to 4 × 0.75 = 3.
        fleeSpeed = fleeSpeed * (1f + levelData.enemySpeedVariation / 100f);
    }

    public override void LostWeakPoint(float amountLost)
    {
        base.LostWeakPoint(amountLost);
        fleeSpeed *= amountLost;
    }

    public override void OnDie()
    {
        base.OnDie();
        AudioManager.Play(base.gameObject, "VO/Enemies/CrystalBiome/CrystalDrake/CrystalDrake_death");
    }
}
