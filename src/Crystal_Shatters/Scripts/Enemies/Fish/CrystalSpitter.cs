/*
 * Enemy that cycles between two phases named by `movementPattern`. While closing in, it chases the
 * player; once within `distanceToAttack`, it stops, faces the player, burst-fires for
 * `attackLength` seconds and plays a short attack animation. It then flees at `fleeSpeed` for
 * `fleeLength` seconds and returns to chasing with its base speed. Both timers reset to the values
 * captured in Init.
 */
using UnityEngine;
using System.Collections;

public class CrystalSpitter : BasePathFindingAI {

	[Header("Crystal Spitter")]
	public float distanceToAttack;
	public float attackLength = 3f;
	public float fleeSpeed = 4f;
	public float fleeLength = 6f;
	private float tempAttackLength;
	private float tempFleeLength;
	/// <summary>
	/// Compared by exact string; any other value makes SpitterAI do nothing.
	/// </summary>
	private string movementPattern = "moveTowardsPlayer";
	private bool attack;

	private string[] sfx = new string[] {"VO/Enemies/CrystalBiome/CrystalSpitter/CrystalSpitter_death", 
		"VO/Enemies/CrystalBiome/CrystalSpitter/CrystalSpitter_attack"};

	public override void Init()
	{
		base.Init();
		isLookingAtHeading = true;
		tempAttackLength = attackLength;
		tempFleeLength = fleeLength;
		AudioManager.Generate(gameObject, sfx, true);
	}
	
	public override void UpdateAI()
	{
		base.UpdateAI();
		
		SpitterAI();
	}
	
	private void SpitterAI()
	{
		if(movementPattern == "moveTowardsPlayer")
		{
			if(!isChasingAfterPlayer)
			{
				isChasingAfterPlayer = true; 
				animator.speed = 1.5f;
			}
			
			// The `attack` flag keeps this setup to once per cycle until the flee phase ends.
			if(Vector2.Distance(transform.position, player.transform.position) < distanceToAttack && !attack)
			{
				//Attack
				isLookingAtPlayer = true;
				isLookingAtHeading = false;
				isFiringProjectiles = true;
				isBurstFiring = true;
				usingPathfinding= false;
				moveDir = Vector2.zero;
                StartCoroutine("CycleAnimations");
				projectileCooldown = projectileCooldownTemp;
				attack = true;
			}
			
			// Counts down only while firing; with the default 3 the volley lasts about 3 s.
			if(attackLength >= 0 && isFiringProjectiles)
			{
				attackLength -= Time.deltaTime * 1;
			}
			
			if(attackLength <= 0)
			{
				isFiringProjectiles = false;
				isBurstFiring = false;
				attackLength = tempAttackLength;
				movementPattern = "moveAwayFromPlayer";
			}
		}
		else if (movementPattern == "moveAwayFromPlayer")
		{
			// The flee settings are reapplied every frame of this phase, so `fleeSpeed` changes
			// take effect at once.
			animator.speed = 1f;
			reverseLookDirection = true;
			isLookingAtPlayer = false;
			isLookingAtHeading = true;
			maxSpeed = fleeSpeed;
			usingPathfinding= true;
			isChasingAfterPlayer = false;
			isRunningFromPlayer = true;
			
			if(fleeLength >= 0)
			{
				fleeLength -= Time.deltaTime * 1;
			}
			else if(fleeLength <= 0)
			{
				projectileCooldown = projectileCooldownTemp;
				attack = false;
				isRunningFromPlayer = false;
				isLookingAtPlayer = false;
				reverseLookDirection = false;
				movementPattern = "moveTowardsPlayer";
				// Returns to the base AI's stored speed after fleeing.
				maxSpeed = temporaryMaxSpeed;
				fleeLength = tempFleeLength;
			}
		}
	}

    private IEnumerator CycleAnimations()
    {

        animator.speed = 1.1f;
        animator.SetBool("isAttacking", true);
        yield return new WaitForSeconds(0.8f);
        animator.SetBool("isAttacking", false);

		AudioManager.Play(gameObject, "VO/Enemies/CrystalBiome/CrystalSpitter/CrystalSpitter_attack");
    }
    
    public override void SetBaseStats()
	{
		base.SetBaseStats();
		// Applies the level's percent speed variation; a variation of 20 turns 4 into 4.8.
		fleeSpeed = fleeSpeed * (1 + levelData.enemySpeedVariation / 100f);
	}

	public override void LostWeakPoint(float amountLost)
	{
		base.LostWeakPoint(amountLost);
		// Scales flee speed by the fraction kept; an `amountLost` of 0.9 leaves 90% of it.
		fleeSpeed *= amountLost;
	}

	public override void OnDie()
	{
		base.OnDie();
		AudioManager.Play(gameObject, "VO/Enemies/CrystalBiome/CrystalSpitter/CrystalSpitter_death");
	}
}
