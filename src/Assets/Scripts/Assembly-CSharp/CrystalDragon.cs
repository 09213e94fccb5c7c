/*
 * Drives an enemy that repeats a cycle: approach the player, stop within distanceToAttack and fire
 * a frost beam for attackLength seconds, then flee at fleeSpeed for fleeLength seconds. DragonAI
 * runs on every AI update and branches on the movementPattern string. In each phase it sets flags
 * inherited from BasePathFindingAI, which the base class then acts on. Starting an attack launches
 * CycleAnimations, which times the sounds, both animators, isBeamFiring and the beam particle
 * children. The timers count down and are refilled from copies saved in Init, so Init must run
 * before UpdateAI.
 */
using System.Collections;
using UnityEngine;

public class CrystalDragon : BasePathFindingAI
{
    [Header("Crystal Dragon")]
    public float distanceToAttack;

    /// <summary>
    /// Copy of the inspector attackLength; attackLength itself is the live countdown and is
    /// refilled from this copy when an attack ends.
    /// </summary>
    private float tempAttackLength;

    private float tempFleeLength;

    /// <summary>
    /// Latches true when an attack starts, so the approach branch does not restart CycleAnimations
    /// every frame; only the end of a flee clears it.
    /// </summary>
    private bool attack;

    public float attackLength = 3f;

    public float fleeSpeed = 4f;

    public float fleeLength = 6f;

    /// <summary>
    /// Phase selector compared as a string in DragonAI; only "moveTowardsPlayer" and
    /// "moveAwayFromPlayer" are acted on.
    /// </summary>
    private string movementPattern = "moveTowardsPlayer";

    public Animator animator2;

    private float[] frostBeamParticlesStartSizes;

    private ParticleSystem[] frostBeamParticles;

    public float frostBeamMaxGrowth;

    public Transform frostBeamParticlesTransform;

    public Transform forwardPoint;

    public float beamKnockback = 1200f;

    private string[] sfx = new string[3] { "VO/Enemies/CrystalBiome/CrystalDragon/CrystalDragon_death", "VO/Enemies/CrystalBiome/CrystalDragon/CrystalDragon_beam", "VO/Enemies/CrystalBiome/CrystalDragon/CrystalDragon_attack" };

    public override void Init()
    {
        base.Init();
        isLookingAtHeading = true;
        tempAttackLength = attackLength;
        tempFleeLength = fleeLength;
        frostBeamParticlesStartSizes = new float[4];
        // Must follow the array allocation above, because it writes each child system's start size
        // into that array.
        InitializeFrostBeamParticles();
        AudioManager.Generate(base.gameObject, sfx, shouldSync: true);
    }

    public override void UpdateAI()
    {
        base.UpdateAI();
        DragonAI();
        FrostBeamGrow();
    }

    private void DragonAI()
    {
        if (movementPattern == "moveTowardsPlayer")
        {
            isChasingAfterPlayer = true;
            // Only the first in-range frame starts an attack; the attack latch blocks re-entry
            // until the flee phase resets it.
            if (Vector2.Distance(base.transform.position, player.transform.position) < distanceToAttack && !attack)
            {
                isLookingAtPlayer = true;
                isLookingAtHeading = false;
                isFiringProjectiles = true;
                usingPathfinding = false;
                moveDir = Vector2.zero;
                StartCoroutine("CycleAnimations");
                attack = true;
            }
            // Ticks only while isFiringProjectiles is set, so the countdown starts at the attack,
            // e.g. 3 seconds after the dragon first comes within range.
            if (attackLength >= 0f && isFiringProjectiles)
            {
                attackLength -= Time.deltaTime * 1f;
            }
            if (attackLength <= 0f)
            {
                // Movement flips to fleeing at once, while TurnOffBeam clears the firing flags
                // half a second later.
                StartCoroutine("TurnOffBeam");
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
            // The else branch runs on the first frame after the timer goes below zero, and it
            // restores speed, flags and the timer for the next approach.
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

    private void InitializeFrostBeamParticles()
    {
        frostBeamParticles = frostBeamParticlesTransform.GetComponentsInChildren<ParticleSystem>();
        DeactivateFrostBeamParticles();
        for (int i = 0; i < frostBeamParticles.Length; i++)
        {
            frostBeamParticlesStartSizes[i] = frostBeamParticles[i].startSize;
        }
    }

    private IEnumerator TurnOffBeam()
    {
        yield return new WaitForSeconds(0.5f);
        isFiringProjectiles = false;
        isBeamFiring = false;
    }

    private void FrostBeamGrow()
    {
    }

    /// <summary>
    /// Timeline from the start of the attack: at 0.5 s the attack sound plays and both animators
    /// attack; at 1.5 s isBeamFiring is set; at 3.5 s the beam sound plays, the particles emit and
    /// the animations stop; at 7.5 s the particles stop and the flag clears.
    /// </summary>
    private IEnumerator CycleAnimations()
    {
        yield return new WaitForSeconds(0.5f);
        AudioManager.Play(base.gameObject, "VO/Enemies/CrystalBiome/CrystalDragon/CrystalDragon_attack");
        animator2.SetBool("isAttacking", value: true);
        animator.SetBool("isAttacking", value: true);
        yield return new WaitForSeconds(1f);
        isBeamFiring = true;
        yield return new WaitForSeconds(2f);
        AudioManager.Play(base.gameObject, "VO/Enemies/CrystalBiome/CrystalDragon/CrystalDragon_beam");
        ActivateFrostBeamParticles();
        animator2.SetBool("isAttacking", value: false);
        animator.SetBool("isAttacking", value: false);
        yield return new WaitForSeconds(4f);
        DeactivateFrostBeamParticles();
        isBeamFiring = false;
    }

    public override void SetBaseStats()
    {
        base.SetBaseStats();
        // The level's speed variation is a percentage, e.g. 20 turns a flee speed of 4 into 4 ×
        // 1.2 = 4.8.
        fleeSpeed = fleeSpeed * (1f + levelData.enemySpeedVariation / 100f);
    }

    public override void LostWeakPoint(float amountLost)
    {
        base.LostWeakPoint(amountLost);
        fleeSpeed *= amountLost;
    }

    /// <summary>
    /// Moves the beam particles under beamObject's parent at its origin, turned 90 degrees about z,
    /// plays any stopped system, then sets emission to activate.
    /// </summary>
    private void ActivateFrostBeamParticles(bool activate = true)
    {
        frostBeamParticlesTransform.gameObject.transform.SetParent(beamObject.transform.parent);
        frostBeamParticlesTransform.localPosition = Vector3.zero;
        frostBeamParticlesTransform.localEulerAngles = new Vector3(0f, 0f, 90f);
        for (int i = 0; i < frostBeamParticles.Length; i++)
        {
            if (!frostBeamParticles[i].isPlaying)
            {
                frostBeamParticles[i].Play();
            }
            frostBeamParticles[i].enableEmission = activate;
        }
    }

    private void DeactivateFrostBeamParticles()
    {
        ActivateFrostBeamParticles(activate: false);
        // Detached to the scene root, so the idle particles no longer follow the dragon.
        frostBeamParticlesTransform.gameObject.transform.SetParent(null);
    }

    public override void OnDie()
    {
        base.OnDie();
        AudioManager.Play(base.gameObject, "VO/Enemies/CrystalBiome/CrystalDragon/CrystalDragon_death");
    }
}
