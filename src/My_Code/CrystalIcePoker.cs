/*
 * Drives a charging ice enemy on top of the shared pathfinding AI. While attacking, it counts
 * chargeCooldown down within 1.5 × circleDistance and then charges. SwitchToCharge runs a timed
 * wind-up, freezes and resumes the animation, and starts the dash. Near the player at speed, the
 * charge is slowed. When finishedCharge turns true, CoolDown brakes the fish toward forwardPoint,
 * restores the copies saved in Init and switches to moving toward random points around the player.
 * SetBaseStats and LostWeakPoint scale those saved copies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CrystalIcePoker : BasePathFindingAI {
    #region Base UI Variables
    /// <summary>
    /// Starts as "circlePlayer", which AttackPlayer has no branch for, so the movement flags stay
    /// as they are until the first charge; after each cooldown it becomes "randomPlayer".
    /// </summary>
    private string movementPattern = "circlePlayer";
    private bool hasSwitched = false;
    public float cooldownTimer = 3f;
    public float chargeCooldown;
    float originalChargeMaxSpeed;
    float chargeCooldownTemp = 0;

    public float coolDownMaxSpeed;
    public float coolDownMass;
    float cooldownTempTimer;
    float originalAccel;
    float originalMaxSpeed;
    float tempChargeAcceleration;
    //Towards Target
    float tempLookAtHeadingSpeed;
    #endregion
    //Horn Stuff 
    public FishDamage hornDamage;

    public Transform forwardPoint;

    string[] sfx = new string[]{
        "VO/Enemies/CrystalBiome/IcePoker/IcePoker_death",
       "VO/Enemies/CrystalBiome/IcePoker/IcePoker_attack",
    };

    public override void Init(){
        AudioManager.Generate(this.gameObject, sfx, true);
        // The horn deals this enemy's fishDamage, with its knockback fixed at 1200.
        hornDamage.damage = fishDamage;
        hornDamage.playerKnockback = 1200;
        originalChargeMaxSpeed = chargeMaxSpeed;
        tempLookAtHeadingSpeed = lookAtHeadingSpeed;
        originalAccel = mass;
        originalMaxSpeed = maxSpeed;
        chargeCooldownTemp = chargeCooldown;
        cooldownTempTimer = cooldownTimer;
        tempChargeAcceleration = chargeAcceleration;
        // Randomised per fish to 80 to 120 percent, so 5 becomes 4 to 6 and the charge range 6 to
        // 9.
        circleDistance = circleDistance * Random.Range (0.8f,1.2f);
        base.Init();
       
    }

    public override void UpdateAI(){
        base.UpdateAI();
        if (isAttacking == true)
            AttackPlayer();
    }

    void AttackPlayer(){
     

        playerDistance = Vector2.Distance(transform.position, player.transform.position);
        // Counts down only while the player is inside charge range.
        if (chargeCooldownTemp >= 0 &&  playerDistance <=circleDistance * 1.5f )
        {
            chargeCooldownTemp -= Time.deltaTime * 1f;
        }
        // Unlike circling, there is no direction to flip; the counter restarts from
        // chargeCooldown.
        if (playerDistance <= circleDistance * 1.5f&& chargeCooldownTemp <= 0)
        {

            movementPattern = "chargePlayer";
            chargeCooldownTemp = chargeCooldown;
            hasSwitched = false;
        }

        //Normal Movement for the AI
        if (movementPattern == "randomPlayer" && hasSwitched == false)
        {
            isChargingAtPlayer = false;
            usingPathfinding = true;
            isMovingToRandomPointAroundPlayer = true;
            isLookingAtHeading = true;
            isLookingAtPlayer = false;
            hasSwitched = true;
          
        }

        else if (movementPattern == "chargePlayer" && hasSwitched == false)
        {
            // Zero non-pathfinding acceleration holds the fish during the wind-up, and
            // SwitchToCharge sets isChargingAtPlayer later.
            nonPathfindingAcceleration = 0;
            StartCoroutine("SwitchToCharge");
            usingPathfinding = false;
            isMovingToRandomPointAroundPlayer = false;
            isLookingAtHeading = false;
            isLookingAtPlayer = true;
            hasSwitched = true;
            finishedCharge = false;
        }

		// Runs every frame in range, so chargeMaxSpeed keeps shrinking by 0.75 each frame above
		// speed 5, 12 to 9 to 6.75; CoolDown restores it.
		if (movementPattern == "chargePlayer" && playerDistance <3f){
			if (rigidBody2D.velocity.magnitude > 5){
				chargeAcceleration = 0.5f;
				chargeMaxSpeed = chargeMaxSpeed * 0.75f;
				animator.speed = 0.5f;
			}
		}
		// finishedCharge is cleared here so CoolDown starts once per charge.
		if (movementPattern == "chargePlayer" && finishedCharge) {
			chargeAcceleration = tempChargeAcceleration;
			StartCoroutine ("CoolDown");
			finishedCharge = false;
			animator.SetBool ("IcePokeCharge", false);
            animator.SetBool("IcePokeSwim", true);
        }
    }

    /// <summary>
    /// Timeline: charge-up pose for 0.8 s, then the sound and the dash begin; after 0.7 s the
    /// animation pauses for 0.25 s, then the charge animation plays for 1.1 s and freezes until
    /// CoolDown sets its speed.
    /// </summary>
    IEnumerator SwitchToCharge(){
        usingPathfinding = false;
        isLookingAtHeading = false;
        isLookingAtPlayer = true;
        animator.SetBool("IcePokeChargeUp", true);
        yield return new WaitForSeconds(0.8f);
        AudioManager.Play(this.gameObject, "VO/Enemies/CrystalBiome/IcePoker/IcePoker_attack");
        isChargingAtPlayer = true;
        yield return new WaitForSeconds(0.7f);
        animator.speed = 0f;
        yield return new WaitForSeconds(0.25f);
        animator.speed = 1f;
        animator.SetBool("IcePokeCharge", true);
        animator.SetBool("IcePokeChargeUp", false);
        yield return new WaitForSeconds(1.1f);

        animator.speed = 0f;

    }

    IEnumerator CoolDown(){
		animator.speed = 0.75f;

		rigidBody2D.drag = 3;
		lookAtHeadingSpeed = 0.25f;
		usingPathfinding = true;
		isLookingAtPlayer = false;
		isLookingAtHeading = true;
		SetDestination (forwardPoint.position);
		// Raised to 3 for the cooldown and reset to 1 afterwards.
		circularUpdateSpeedReducer = 3;
		mass = coolDownMass;
		maxSpeed = coolDownMaxSpeed;
		yield return new WaitForSeconds(cooldownTimer);


        rigidBody2D.drag = 0f;
		rigidBody2D.velocity = Vector2.zero;
		animator.speed = 1f;
		chargeMaxSpeed = originalChargeMaxSpeed;
		lookAtHeadingSpeed = tempLookAtHeadingSpeed;
		chargeCooldownTemp = chargeCooldown;
		circularUpdateSpeedReducer = 1;
		mass = originalAccel;
		maxSpeed = originalMaxSpeed;
		// Later charges are followed by random movement around the player rather than the starting
		// pattern.
		movementPattern = "randomPlayer";
		hasSwitched = false;
		usingPathfinding = true;
	}

	public override void SetBaseStats(){
            base.SetBaseStats();
            // Scales the saved copies and live chargeAcceleration so restores keep the level's
            // speed variation.
            originalAccel = originalAccel * (1 + levelData.enemySpeedVariation / 100);
            originalChargeMaxSpeed = originalChargeMaxSpeed * (1 + levelData.enemySpeedVariation / 100);
            originalMaxSpeed =  originalMaxSpeed * (1 + levelData.enemySpeedVariation / 100);
            coolDownMaxSpeed = coolDownMaxSpeed  * (1 + levelData.enemySpeedVariation / 100);
           tempChargeAcceleration = tempChargeAcceleration * (1 + levelData.enemySpeedVariation / 100);
           chargeAcceleration = chargeAcceleration * (1 + levelData.enemySpeedVariation / 100);

    }

	public override void LostWeakPoint (float amountLost)
	{
		base.LostWeakPoint (amountLost);
		// Scaling the saved copies makes the loss last; amountLost 0.75 turns a saved max speed of
		// 8 into 6.
		originalAccel *= amountLost;
		originalChargeMaxSpeed *= amountLost;
		originalMaxSpeed *= amountLost;
		coolDownMaxSpeed *= amountLost;
		tempChargeAcceleration *= amountLost;
		chargeAcceleration *= amountLost;
	}


	public override void OnDie()
    {
        base.OnDie();
        AudioManager.Play(this.gameObject, "VO/Enemies/CrystalBiome/IcePoker/IcePoker_death");
    }
}
