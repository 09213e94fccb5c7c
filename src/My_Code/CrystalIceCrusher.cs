/*
 * Drives a charging ice enemy on top of the shared pathfinding AI. While attacking, it circles the
 * player and counts chargeCooldown down only within 1.5 × circleDistance. At zero it switches to a
 * charge, flips its circling direction and runs SwitchToCharge for the animation. When
 * finishedCharge turns true, CoolDown drags the fish toward forwardPoint for cooldownTimer
 * seconds, then restores saved speeds and goes back to circling. Init copies the base speeds into
 * the original and temp fields, and SetBaseStats and LostWeakPoint scale those copies, so every
 * restore keeps the scaling.
 */
using UnityEngine;
using System.Collections;

public class CrystalIceCrusher : BasePathFindingAI {
    #region Base UI Variables
    /// <summary>
    /// Either "circlePlayer" or "chargePlayer"; hasSwitched makes each pattern's flags apply once
    /// per switch rather than every frame.
    /// </summary>
    private string movementPattern = "circlePlayer";
    private bool hasSwitched = false;
    public float cooldownTimer = 3f;
    public float chargeCooldown = 0;
    float originalChargeMaxSpeed;
    float chargeCooldownTemp = 0;

    public float coolDownMaxSpeed = 0;
    public float coolDownMass = 0;
    float cooldownTempTimer;
    float originalAccel;
    float originalMaxSpeed;
    float tempChargeAcceleration = 0;
    //Towards Target
    float tempLookAtHeadingSpeed;
    #endregion

    public float hornDamage = 0;
    public float hornKnockBack = 0;
    FishDamage fishDamagePoint;

    public Transform forwardPoint;

    string[] sfx = new string[]{
        "VO/Enemies/CrystalBiome/IceCrusher/IceCrusher_death",
       "VO/Enemies/CrystalBiome/IceCrusher/IceCrusher_attack",
    };

    public override void Init(){
        AudioManager.Generate(this.gameObject, sfx, true);
        // Needs a child at IcecrusherHead/Horn with a FishDamage; the horn's damage and knockback
        // come from hornDamage and hornKnockBack, which also replace fishDamage.
        fishDamagePoint = transform.Find("IcecrusherHead/Horn").GetComponent<FishDamage>();

      
        fishDamage = hornDamage;
        fishDamagePoint.playerKnockback = hornKnockBack;
        fishDamagePoint.damage = fishDamage;
        originalChargeMaxSpeed = chargeMaxSpeed;
        tempLookAtHeadingSpeed = lookAtHeadingSpeed;
        // CoolDown overwrites mass with coolDownMass and restores it from this copy.
        originalAccel = mass;
        originalMaxSpeed = maxSpeed;
        chargeCooldownTemp = chargeCooldown;
        cooldownTempTimer = cooldownTimer;
        tempChargeAcceleration = chargeAcceleration;
        // Each crusher circles at 80 to 120 percent of the set distance, so 10 becomes 8 to 12 and
        // the charge range 12 to 18.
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
        // The countdown only runs inside charge range, so a distant player keeps the charge from
        // becoming ready.
        if (chargeCooldownTemp >= 0 &&  playerDistance <=circleDistance * 1.5f )
        {
            chargeCooldownTemp -= Time.deltaTime * 1f;
        }
        // With chargeCooldown 2, two seconds spent in range trigger a charge, and the counter
        // restarts from chargeCooldown.
        if (playerDistance <= circleDistance * 1.5f&& chargeCooldownTemp <= 0)
        {
            // Each charge reverses the circling direction used afterwards.
            if (circleTurnRight == true)
                circleTurnRight = false;
            else if (circleTurnRight == false)
                circleTurnRight = true;
            movementPattern = "chargePlayer";
            chargeCooldownTemp = chargeCooldown;
            hasSwitched = false;
        }

        //Normal Movement for the AI
        if (movementPattern == "circlePlayer" && hasSwitched == false)
        {
            isChargingAtPlayer = false;
            usingPathfinding = true;
            isCirclingPlayer = true;
            isLookingAtHeading = true;
            isLookingAtPlayer = false;
            hasSwitched = true;
          
        }

        else if (movementPattern == "chargePlayer" && hasSwitched == false)
        {
            // finishedCharge is cleared so only a charge that ends after this switch starts the
            // cooldown.
            StartCoroutine("SwitchToCharge");
            isChargingAtPlayer = true;
            usingPathfinding = false;
            isCirclingPlayer = false;
            isLookingAtHeading = false;
            isLookingAtPlayer = true;
            hasSwitched = true;
            finishedCharge = false;
        }

		// finishedCharge is only cleared in this class; once it is true during a charge, CoolDown
		// starts and the flag is reset so it starts just once.
		if (movementPattern == "chargePlayer" && finishedCharge) {
			chargeAcceleration = tempChargeAcceleration;
			StartCoroutine ("CoolDown");
			finishedCharge = false;
			animator.SetBool ("IceCrush", false);


		}
    }



	//MOVEMENT FUNCTIONS
	IEnumerator SwitchToCharge(){
		// Animation timeline: IceCharge after 0.3 s, IceCrush 2 s later, then IceCharge off 1 s
		// after that.
		yield return new WaitForSeconds (0.3f);
        AudioManager.Play(this.gameObject, "VO/Enemies/CrystalBiome/IceCrusher/IceCrusher_attack");
        animator.SetBool ("IceCharge", true);
		yield return new WaitForSeconds (2f);
		animator.SetBool ("IceCrush", true);
		yield return new WaitForSeconds (1f);
		animator.SetBool ("IceCharge", false);
	}


	IEnumerator CoolDown(){
		animator.SetBool ("IceCrush", false);
		animator.SetBool ("IceSwim", true);
		animator.speed = 0.75f;
		// Drag 3 with the cooldown mass and max speed make the fish coast and slow while it heads
		// for forwardPoint.
		rigidBody2D.drag = 3f;
		lookAtHeadingSpeed = 0.15f;
		usingPathfinding = true;
		isLookingAtPlayer = false;
		isLookingAtHeading = true;
		SetDestination (forwardPoint.position);
		mass = coolDownMass;
		maxSpeed = coolDownMaxSpeed;
		yield return new WaitForSeconds(cooldownTimer);

		rigidBody2D.drag = 0;
		// Velocity and spin are zeroed so circling resumes from rest.
		rigidBody2D.angularVelocity = 0;
		rigidBody2D.velocity = Vector2.zero;
		animator.speed = 1f;
		chargeMaxSpeed = originalChargeMaxSpeed;
		lookAtHeadingSpeed = tempLookAtHeadingSpeed;
		// Resetting the counter here makes the next charge wait a full chargeCooldown after the
		// cooldown ends.
		chargeCooldownTemp = chargeCooldown;
		mass = originalAccel;
		maxSpeed = originalMaxSpeed;
		movementPattern = "circlePlayer";
		hasSwitched = false;
		usingPathfinding = true;
	}

	public override void SetBaseStats(){
	base.SetBaseStats();
		// Scales the saved copies as well as the live chargeAcceleration, so later restores keep
		// the level's speed variation.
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
		// Scaling the saved copies makes the loss last through later restores; amountLost 0.8
		// turns a saved max speed of 5 into 4.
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
        AudioManager.Play(this.gameObject, "VO/Enemies/CrystalBiome/IceCrusher/IceCrusher_death");
    }
}
