/*
 * Runs a boss that stays dormant with near-frozen animation until it takes damage or AwakenBoss is
 * called. Once active, AttackPlayer runs every update. It circles the player, and whenever the
 * charge cooldown runs out near the player it picks at random between a charge and a spin. A
 * charge ends in alternating side volleys from SingleFire, and a spin sprays shots from
 * UnleashHell. Both attacks end in the CoolDown coroutine, which restores the speeds saved in Init
 * and returns to circling. After enough damage, a tongue appears on the side whose weak points
 * hold less health.
 */
using System.Collections;
using UnityEngine;

public class CrystalElderFish : BasePathFindingAI
{
    [Header("Elder Fish")]
    public float damageNeededForTongue;

    /// <summary>
    /// Makes each pattern's flag setup in AttackPlayer run once per switch; choosing a new attack
    /// and CoolDown clear it.
    /// </summary>
    private bool hasSwitched;

    public float chargeCooldown;

    private float originalChargeMaxSpeed;

    /// <summary>
    /// Live charge countdown. The switch coroutines park it at 900 so a new attack cannot be chosen
    /// mid-attack, and CoolDown refills it from chargeCooldown.
    /// </summary>
    private float chargeCooldownTemp;

    public float coolDownMaxSpeed;

    public float coolDownMass;

    public float cooldownTimer = 3f;

    private float cooldownTempTimer;

    private float originalAccel;

    private float originalMaxSpeed;

    private float tempChargeAcceleration;

    private float tempLookAtHeadingSpeed;

    public float hornDamage;

    public float hornKnockBack;

    private FishDamage fishDamagePoint;

    public Transform forwardPoint;

    public GameObject elderFishProjectile;

    public Transform elderFishSpawnLocation;

    public Transform elderFishRightSpawnLocation;

    private bool singleFire;

    /// <summary>
    /// Picks which side the next SingleFire volley uses; it flips after each full volley.
    /// </summary>
    private bool shootRight;

    public Transform elderFishLeftOutPosition;

    public Transform elderFishRightOutPosition;

    private bool spinToWin = true;

    public float spinToWinSpeed = 90f;

    public Transform unleashHellPosition;

    private bool unleashHell;

    public float unleashHellTime = 6f;

    private float unleashHellTimeTemp;

    [Header("Tongue Variables")]
    public Transform tongue;

    public Animator tongueAnimator;

    private bool hasTongue;

    public GameObject tongueInner;

    public WeakPoint[] leftWeakPoints;

    public WeakPoint[] rightWeakPoints;

    public GameObject tongueOuter;

    private string movementPattern = "circlePlayer";

    public GameObject musicBox;

    public GameObject musicBox2;

    private bool hasFlipped;

    /// <summary>
    /// Guards BerserkerElite so its multipliers apply only once.
    /// </summary>
    private bool hasBeenSet;

    private string[] sfx = new string[2] { "VO/Enemies/CrystalBiome/Krakhammer/Krakhammer_attack", "VO/Enemies/CrystalBiome/Krakhammer/Krakhammer_death" };

    public override void Init()
    {
        base.gameObject.name = "Boss";
        tongueAnimator.speed = 0f;
        spinToWin = false;
        fishDamagePoint = base.transform.Find("ElderFishC1/IcecrusherHead/Horn").GetComponent<FishDamage>();
        fishDamage = hornDamage;
        fishDamagePoint.playerKnockback = hornKnockBack;
        fishDamagePoint.damage = fishDamage;
        // Near-frozen animation and zero turn speeds keep the boss still until it wakes.
        animator.speed = 0.025f;
        originalChargeMaxSpeed = chargeMaxSpeed;
        tempLookAtHeadingSpeed = lookAtHeadingSpeed;
        // Despite the name, this saves mass, which CoolDown swaps for coolDownMass and later
        // restores.
        originalAccel = mass;
        lookAtHeadingSpeed = 0f;
        lookAtPlayerSpeed = 0f;
        originalMaxSpeed = maxSpeed;
        chargeCooldownTemp = chargeCooldown;
        cooldownTempTimer = cooldownTimer;
        tempChargeAcceleration = chargeAcceleration;
        unleashHellTimeTemp = unleashHellTime;
        // Varies the circling radius by ±20%, e.g. 10 becomes somewhere between 8 and 12.
        circleDistance = circleDistance * Random.Range(0.8f, 1.2f);
        tongueInner.SetActive(value: false);
        hasTongue = false;
        base.gameObject.name = "Krakhammer";
        musicBox = GameObject.Find("MusicBox");
        musicBox2 = GameObject.Find("BossMusicBox");
        base.Init();
        AudioManager.Generate(base.gameObject, sfx, shouldSync: true);
    }

    public override void UpdateAI()
    {
        base.UpdateAI();
        // The first hit wakes the boss just as AwakenBoss does, and it does so only once.
        if (currentHealth < maxHealth && !hasFlipped)
        {
            isAttacking = true;
            animator.speed = 1f;
            lookAtHeadingSpeed = 1f;
            lookAtPlayerSpeed = 1f;
            hasFlipped = true;
        }
        if (isAttacking)
        {
            AttackPlayer();
        }
    }

    private void AttackPlayer()
    {
        playerDistance = Vector2.Distance(base.transform.position, player.transform.position);
        // The charge cooldown ticks only while the player is within 1.5 × circleDistance, e.g. 15
        // units for a radius of 10.
        if (chargeCooldownTemp >= 0f && playerDistance <= circleDistance * 1.5f)
        {
            chargeCooldownTemp -= Time.deltaTime * 1f;
        }
        if (singleFire)
        {
            SingleFire();
        }
        // Example: with maxHealth 1000 and 300 needed, the tongue appears once health falls below
        // 700. It is mirrored about y when the left weak points hold at least as much total health
        // as the right ones.
        if (maxHealth - damageNeededForTongue > currentHealth && !hasTongue)
        {
            tongueOuter.SetActive(value: true);
            hasTongue = true;
            float leftHealth = 0f;
            float rightHealth = 0f;
            for (int i = 0; i < leftWeakPoints.Length; i++)
            {
                leftHealth += leftWeakPoints[i].health;
            }
            for (int j = 0; j < rightWeakPoints.Length; j++)
            {
                rightHealth += rightWeakPoints[j].health;
            }
            if (leftHealth >= rightHealth)
            {
                tongue.localEulerAngles = new Vector3(0f, -180f, 0f);
            }
            StartCoroutine("TongueLife");
        }
        // During a spin the body turns at spinToWinSpeed degrees per second. Once unleashHell is
        // set, it fires and counts down: with 2 s left it returns to the swim animation, and at
        // zero it ends the spin and starts CoolDown.
        if (spinToWin)
        {
            base.transform.Rotate(Vector3.forward * Time.deltaTime * spinToWinSpeed);
            if (unleashHell)
            {
                UnleashHell();
                unleashHellTime -= Time.deltaTime;
                if (unleashHellTime <= 2f)
                {
                    animator.SetBool("IceTurn", value: false);
                    animator.SetBool("IceCrush", value: false);
                    animator.SetBool("IceSwim", value: true);
                    animator.speed = 0.5f;
                }
                if (unleashHellTime <= 0f)
                {
                    animator.speed = 0.5f;
                    spinToWin = false;
                    unleashHell = false;
                    unleashHellTime = unleashHellTimeTemp;
                    animator.SetBool("IceTurn", value: false);
                    StartCoroutine("CoolDown");
                }
            }
        }
        // Both cooldowns stop ticking once they go below zero, so they rest slightly negative
        // until they are refilled.
        if (burstCooldown >= 0f)
        {
            burstCooldown -= Time.deltaTime * 1f;
        }
        if (projectileCooldown >= 0f)
        {
            projectileCooldown -= Time.deltaTime * 1f;
        }
        // Each new attack reverses the circling direction and has an even chance of being a charge
        // or a spin.
        if (playerDistance <= circleDistance * 3f && chargeCooldownTemp <= 0f)
        {
            if (circleTurnRight)
            {
                circleTurnRight = false;
            }
            else if (!circleTurnRight)
            {
                circleTurnRight = true;
            }
            if (Random.value > 0.5)
            {
                movementPattern = "chargePlayer";
            }
            else
            {
                movementPattern = "spinToWin";
            }
            chargeCooldownTemp = chargeCooldown;
            hasSwitched = false;
        }
        if (movementPattern == "circlePlayer" && !hasSwitched)
        {
            isChargingAtPlayer = false;
            usingPathfinding = true;
            isCirclingPlayer = true;
            isLookingAtHeading = true;
            isLookingAtPlayer = false;
            hasSwitched = true;
        }
        else if (movementPattern == "chargePlayer" && !hasSwitched)
        {
            StartCoroutine("SwitchToCharge");
            isChargingAtPlayer = true;
            usingPathfinding = false;
            isCirclingPlayer = false;
            isLookingAtHeading = false;
            isLookingAtPlayer = true;
            hasSwitched = true;
            finishedCharge = false;
        }
        else if (movementPattern == "spinToWin" && !hasSwitched)
        {
            StartCoroutine("SwitchToSpin");
            isChargingAtPlayer = false;
            usingPathfinding = false;
            isCirclingPlayer = false;
            isLookingAtHeading = false;
            isLookingAtPlayer = false;
            hasSwitched = true;
            finishedCharge = false;
        }
        // finishedCharge ends the charge: acceleration is restored, the crush animation stops and
        // CoolDown begins.
        if (movementPattern == "chargePlayer" && finishedCharge)
        {
            chargeAcceleration = tempChargeAcceleration;
            StartCoroutine("CoolDown");
            finishedCharge = false;
            animator.SetBool("IceCrush", value: false);
        }
    }

    /// <summary>
    /// Blocks new attack picks, starts the turn animation, begins rotating after 0.5 s, then after
    /// another 1.5 s starts firing and freezes the animation.
    /// </summary>
    private IEnumerator SwitchToSpin()
    {
        chargeCooldownTemp = 900f;
        animator.CrossFade("ElderFishC1Turn", 0.4f);
        animator.SetBool("IceTurn", value: true);
        yield return new WaitForSeconds(0.5f);
        spinToWin = true;
        yield return new WaitForSeconds(1.5f);
        unleashHell = true;
        animator.speed = 0f;
    }

    private IEnumerator TongueLife()
    {
        tongueAnimator.speed = 0.75f;
        yield return new WaitForSeconds(1f);
        tongueAnimator.SetBool("WiggleWiggle", value: true);
    }

    /// <summary>
    /// Timeline: at 0.3 s the boss stops and starts the charge animation and sound, at 2.3 s the
    /// crush animation starts, at 3.3 s volleys begin, and at 4.8 s the charge animation ends.
    /// </summary>
    private IEnumerator SwitchToCharge()
    {
        chargeCooldownTemp = 900f;
        yield return new WaitForSeconds(0.3f);
        maxSpeed = 0f;
        animator.SetBool("IceSwim", value: false);
        animator.SetBool("IceCharge", value: true);
        AudioManager.Play(base.gameObject, "VO/Enemies/CrystalBiome/Krakhammer/Krakhammer_attack");
        yield return new WaitForSeconds(2f);
        animator.SetBool("IceCrush", value: true);
        yield return new WaitForSeconds(1f);
        StartCoroutine("FireLeftAndRight");
        yield return new WaitForSeconds(1.5f);
        animator.SetBool("IceCharge", value: false);
    }

    /// <summary>
    /// Restarts itself every second while the pattern stays chargePlayer, keeping singleFire on.
    /// The first run after the pattern changes clears singleFire and ends the loop.
    /// </summary>
    private IEnumerator FireLeftAndRight()
    {
        yield return new WaitForSeconds(1f);
        animator.speed = 0.8f;
        if (movementPattern == "chargePlayer")
        {
            StartCoroutine("FireLeftAndRight");
            singleFire = true;
        }
        else
        {
            singleFire = false;
            StopCoroutine("FireLeftAndRight");
        }
    }

    /// <summary>
    /// Setting projectileCooldown to -2 keeps the gate open for the rest of the volley, and
    /// burstCooldown spaces the shots. After numberOfProjectiles shots, the full cooldown applies
    /// and the side flips.
    /// </summary>
    private void SingleFire()
    {
        if (projectileCooldown <= 0f)
        {
            projectileCooldown = -2f;
            if (burstCooldown <= 0f && tempNumberOfProjectile < numberOfProjectiles)
            {
                // Uniform offset in the range from -shotSpread to +shotSpread degrees, applied by
                // RotateVector.
                float angleOffset = (-1f + Random.value * 2f) * shotSpread;
                Vector2 shootDir = Vector2.zero;
                GameObject projectile = null;
                if (shootRight)
                {
                    shootDir = elderFishLeftOutPosition.position - elderFishSpawnLocation.position;
                    shootDir = RotateVector(shootDir, angleOffset);
                    projectile = Object.Instantiate(elderFishProjectile, elderFishSpawnLocation.position, Quaternion.identity) as GameObject;
                }
                else
                {
                    shootDir = elderFishRightOutPosition.position - elderFishRightSpawnLocation.position;
                    shootDir = RotateVector(shootDir, angleOffset);
                    projectile = Object.Instantiate(elderFishProjectile, elderFishRightSpawnLocation.position, Quaternion.identity) as GameObject;
                }
                Vector3 eulerAngles = projectile.transform.eulerAngles;
                // Turns the sprite so its up axis points along the shot, e.g. a direction of (1,
                // 0) gives 0 - 90 = -90 degrees.
                eulerAngles.z = Mathf.Atan2(shootDir.y, shootDir.x) * Mathf.Rad2Deg - 90f;
                projectile.transform.eulerAngles = eulerAngles;
                BaseProjectile baseProjectile = projectile.GetComponent<BaseProjectile>();
                baseProjectile.speed = projectileSpeed;
                baseProjectile.direction = shootDir.normalized;
                baseProjectile.damage = projectileDamage;
                baseProjectile.timeToDeath = 3f;
                burstCooldown = tempBurstCooldown;
                tempNumberOfProjectile++;
            }
            if (tempNumberOfProjectile >= numberOfProjectiles)
            {
                tempNumberOfProjectile = 0;
                projectileCooldown = projectileCooldownTemp;
                burstCooldown = 0f;
                if (shootRight)
                {
                    shootRight = false;
                }
                else
                {
                    shootRight = true;
                }
            }
        }
    }

    /// <summary>
    /// Called every frame during the spin. It aims at unleashHellPosition, and only burstCooldown
    /// spaces the shots, with no projectileCooldown gate.
    /// </summary>
    private void UnleashHell()
    {
        if (burstCooldown <= 0f && tempNumberOfProjectile < numberOfProjectiles)
        {
            float angleOffset = (-1f + Random.value * 2f) * shotSpread;
            Vector2 shootDir = Vector2.zero;
            GameObject projectile = null;
            shootDir = unleashHellPosition.position - elderFishSpawnLocation.position;
            shootDir = RotateVector(shootDir, angleOffset);
            projectile = Object.Instantiate(elderFishProjectile, elderFishSpawnLocation.position, Quaternion.identity) as GameObject;
            Vector3 eulerAngles = projectile.transform.eulerAngles;
            eulerAngles.z = Mathf.Atan2(shootDir.y, shootDir.x) * Mathf.Rad2Deg - 90f;
            projectile.transform.eulerAngles = eulerAngles;
            BaseProjectile baseProjectile = projectile.GetComponent<BaseProjectile>();
            baseProjectile.speed = projectileSpeed;
            baseProjectile.direction = shootDir.normalized;
            baseProjectile.damage = projectileDamage;
            baseProjectile.timeToDeath = 3f;
            burstCooldown = tempBurstCooldown;
            tempNumberOfProjectile++;
        }
        if (tempNumberOfProjectile >= numberOfProjectiles)
        {
            tempNumberOfProjectile = 0;
            projectileCooldown = projectileCooldownTemp;
            burstCooldown = 0f;
        }
    }

    public override void AwakenBoss()
    {
        base.AwakenBoss();
        // Wakes the boss: the camera shakes, the boss music replaces the battle music, animation
        // and turning return to normal speed, and enemy spawning and its minimap icons are
        // switched off.
        playerController.cameraFX.Shake(1.5f, 0.25f, 0f);
        isAttacking = true;
        battleMusicBox.SetActive(value: false);
        bossMusicBox.SetActive(value: true);
        bossMusicBox.GetComponent<AudioSource>().Play();
        animator.speed = 1f;
        lookAtHeadingSpeed = 1f;
        lookAtPlayerSpeed = 1f;
        enemySpawnController.GetComponent<EnemySpawnController>().TurnOffMiniMapIcons();
        enemySpawnController.SetActive(value: false);
    }

    /// <summary>
    /// Clears any volley, then for cooldownTimer seconds drifts with drag toward forwardPoint at
    /// the slower cooldown speed and mass. After that it stops all motion, restores the values
    /// saved in Init and returns to circling.
    /// </summary>
    private IEnumerator CoolDown()
    {
        singleFire = false;
        burstCooldown = 0f;
        tempNumberOfProjectile = 0;
        projectileCooldown = projectileCooldownTemp;
        animator.SetBool("IceCrush", value: false);
        animator.SetBool("IceSwim", value: true);
        animator.speed = 0.5f;
        rigidBody2D.drag = 3f;
        lookAtHeadingSpeed = 0.15f;
        usingPathfinding = true;
        isLookingAtPlayer = false;
        isLookingAtHeading = true;
        SetDestination(forwardPoint.position);
        mass = coolDownMass;
        maxSpeed = coolDownMaxSpeed;
        yield return new WaitForSeconds(cooldownTimer);
        rigidBody2D.drag = 0f;
        rigidBody2D.angularVelocity = 0f;
        rigidBody2D.velocity = Vector2.zero;
        animator.speed = 1f;
        chargeMaxSpeed = originalChargeMaxSpeed;
        lookAtHeadingSpeed = tempLookAtHeadingSpeed;
        chargeCooldownTemp = chargeCooldown;
        mass = originalAccel;
        maxSpeed = originalMaxSpeed;
        movementPattern = "circlePlayer";
        hasSwitched = false;
        usingPathfinding = true;
    }

    public override void SetBaseStats()
    {
        base.SetBaseStats();
        // The saved originals are scaled along with the live values, so CoolDown's restores keep
        // the level scaling; e.g. a variation of 10 multiplies each by 1.1.
        originalAccel *= 1f + levelData.enemySpeedVariation / 100f;
        originalChargeMaxSpeed *= 1f + levelData.enemySpeedVariation / 100f;
        originalMaxSpeed *= 1f + levelData.enemySpeedVariation / 100f;
        coolDownMaxSpeed *= 1f + levelData.enemySpeedVariation / 100f;
        tempChargeAcceleration *= 1f + levelData.enemySpeedVariation / 100f;
        chargeAcceleration *= 1f + levelData.enemySpeedVariation / 100f;
        damageNeededForTongue *= 1f + levelData.enemyHealthVariation / 100f;
        // Refills health to maxHealth after the base stats are applied.
        currentHealth = maxHealth;
    }

    public override void BerserkerElite()
    {
        base.BerserkerElite();
        if (!hasBeenSet)
        {
            hasBeenSet = true;
            damageNeededForTongue *= 1.5f;
            originalAccel *= 1.25f;
            originalChargeMaxSpeed *= 1.25f;
            originalMaxSpeed *= 1.25f;
        }
    }

    public override void LostWeakPoint(float amountLost)
    {
        base.LostWeakPoint(amountLost);
        // Scaling the saved originals keeps the weak-point loss in place after CoolDown restores
        // speeds.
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
        AudioManager.Play(base.gameObject, "VO/Enemies/CrystalBiome/Krakhammer/Krakhammer_death");
    }
}
