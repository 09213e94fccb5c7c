/*
 * Drives a spider enemy that pathfinds around the player, keeps dropping web projectiles behind
 * itself, and at intervals slows down to burst-fire at the player. Init randomizes speeds, copies
 * fishDamage to each damage point and starts StartAttacking, which sets canAttack after 0–5 s.
 * From then on UpdateAI runs AttackPlayer. Its first call starts the self-repeating DropProjectile
 * loop, and its shootTimer countdown launches FireProjectile. FireProjectile turns toward the
 * player and fires, then restores speeds and rearms the timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// DESERT SPIDER

public class DesertSpider : BasePathFindingAI {

	//----------Public Variables----------
	[Header("Desert Spider")]
	string movementPattern = "circlePlayer";
	public float shootTimer = 4f;
	public float slowMoveSpeed = 6f;
	public Animator headAnimator;
	private float temporaryShootTimer;
	public GameObject projectile;
	private Transform head;
	private bool hasSwapped = false;
	private bool canAttack;
	public Transform forwardLocation;
	private float originalMoveSpeed;
	Animator[] legAnimators;
	
	public Transform dropTransform;
	public Transform ass;
	public float dropRate = 0.2f;
	public float dropOffset = 0.5f;
	private float originalDropRate;
	
	public FishDamage[] fishDamagePoints;
	
	//---------- Initialize ----------
	public override void Init()
	{
		gameObject.name = "The Erakno Trailer";
		canAttack = false;
		
		originalDropRate = dropRate;
		// The speed is read before base.Init runs and scaled by 0.8–1.2 afterwards; each volley
		// restores maxSpeed to this value.
		originalMoveSpeed = maxSpeed;
		temporaryShootTimer = shootTimer;
		animator.speed = 0.5f;
		base.Init();	
		
		originalMoveSpeed *= Random.Range(0.8f, 1.2f);
		lookAtHeadingSpeed *= Random.Range(0.8f, 1.2f);
		
		//Defaults
		isLookingAtPlayer = false;
		usingPathfinding = true;
		
		// GetComponentsInChildren also returns an Animator on this object itself, so the head and
		// main animators can be randomized here too; the lines below set them back to 1.
		legAnimators = GetComponentsInChildren<Animator>();
		for(int l = 0; l < legAnimators.Length; l++)
		{
			legAnimators[l].speed = Random.Range(1.2f, 1.6f);
		}
		
		headAnimator.speed = 1f;
		animator.speed = 1f;
		head = headAnimator.transform;
		Debug.Log(dropTransform);
		
		shootTimer *= Random.Range(0.8f, 1.2f);
		
		for(int f = 0; f < fishDamagePoints.Length; f++)
		{
			fishDamagePoints[f].GetComponent<FishDamage>().damage = fishDamage;
		}
		
		StartCoroutine("StartAttacking");
	}

	//---------- Update AI ----------
    public override void UpdateAI()
    {
        base.UpdateAI(); // Derived from AIBase.cs
        if(isAttacking && canAttack) AttackPlayer();
    }
    
    IEnumerator StartAttacking()
    {
    	yield return new WaitForSeconds(Random.Range(0f, 5f));
    	hasSwapped = false;
    	canAttack = true;
    }

    void AttackPlayer()
    {
    	if(movementPattern == "circlePlayer" && !hasSwapped)
    	{
    		hasSwapped = true;
    		isLookingAtHeading = true; // Look at heading direction
    		usingPathfinding = true;
    		isCirclingPlayer = true; // Circle if we come in contact
			StartCoroutine ("DropProjectile");
    	}
    	
    	// If We are circling the player, countdown the timer
    	if(movementPattern == "circlePlayer")
    	{
    		// Timer
    		shootTimer -= Time.deltaTime*1f;
    		if(shootTimer <= 0f)
    		{
    			// Parking the timer at 1000 keeps FireProjectile from starting again while it
    			// runs; FireProjectile sets a real value when it finishes.
    			shootTimer = 1000f;
    			StartCoroutine("FireProjectile");
    		}
    	}
    }
    
  	// Drop Deathtraps
    IEnumerator DropProjectile()
    {
    	// The web spawns at dropTransform, offset by up to dropOffset on each axis, and is pushed
    	// with a force of 300 along the body-to-ass direction, turned by a random amount between
    	// -0.6 and 0.6.
    	GameObject proj = Instantiate(projectile, dropTransform.position, dropTransform.rotation) as GameObject; //Spawn Projectile
		
		float offsetX = Random.Range(-dropOffset, dropOffset); //Slight bit of random
		float offsetY = Random.Range(-dropOffset, dropOffset);
		proj.transform.position += new Vector3(offsetX, offsetY, 0); //Set Position and Add Random Offset
	
		//Set Projectile Information
		proj.GetComponent<BaseProjectile>().isMoving = false;
		if(proj.GetComponent<Rigidbody2D>() == null) { proj.AddComponent<Rigidbody2D>(); }
		
		//Set Behind or To Behind
		float randomDirection = (-1f + Random.value * 2f)*0.6f;
		Vector2 shootDirection = ass.transform.position - transform.position;
		shootDirection = RotateVector(shootDirection, randomDirection);
		shootDirection.Normalize();
		
		//Set Velocity and Torque
		proj.GetComponent<Rigidbody2D>().AddTorque(Random.Range(-200, 200));
		proj.GetComponent<Rigidbody2D>().AddForce(shootDirection * 300);
		proj.GetComponent<Rigidbody2D>().gravityScale = 0f;
		proj.GetComponent<Rigidbody2D>().drag = 0.6f;
		proj.GetComponent<Rigidbody2D>().angularDrag = 0.6f;
		
		proj.GetComponent<SpiderWebProjectile>().damage = 5f;
		
		// With the default 0.2 the next drop comes after 0.1–0.3 s. dropRate is restored
		// afterwards so the random factors do not pile up, and the coroutine then starts itself
		// again with no end condition.
		dropRate *= Random.Range(0.5f, 1.5f);
		yield return new WaitForSeconds(dropRate);
		dropRate = originalDropRate;
		
		StartCoroutine("DropProjectile");
    }
    
	//Firing
	IEnumerator FireProjectile()
	{
		isLookingAtHeading = false;
		isLookingAtPlayer = true;

		
		foreach(var anim in legAnimators)
		{
			anim.speed = Random.Range(0.8f, 1.2f);
		}
		
		headAnimator.speed = 0.4f;
		
		animator.speed = 1f;
		maxSpeed = slowMoveSpeed;
		// The spider slows and aims for 1.6–2.4 s before the head animation restarts and the burst
		// begins 0.4 s later.
		yield return new WaitForSeconds(2f*Random.Range(0.8f, 1.2f));
		
		headAnimator.Play(0);
		projectileCooldown = 0f;
		
		yield return new WaitForSeconds(0.4f);
		
		isFiringProjectiles = true;
		isBurstFiring = true;
		
		yield return new WaitForSeconds(0.5f);
		
		maxSpeed = originalMoveSpeed;
		
		foreach(var anim in legAnimators)
		{
			anim.speed = Random.Range(1.2f, 1.6f);
		}
		headAnimator.speed = 1f;
		animator.speed = 1f;
		
		// temporaryShootTimer keeps the unrandomized value, so with the default 4 the next volley
		// comes after 2–4 s.
		shootTimer = temporaryShootTimer*Random.Range(0.5f, 1f);
		
		isFiringProjectiles = false;
		isBurstFiring = false;
		isLookingAtHeading = true;
		isLookingAtPlayer = false;
		yield return 0;
	}

	//---------- Set Base Stats ----------
	public override void SetBaseStats()
	{
		base.SetBaseStats();
	}
	
	// When player damage a weakpoint && having that weak point explode, they have lost this amount of weakpoints
	public override void LostWeakPoint(float amountLost)
	{
		base.LostWeakPoint(amountLost);
	}
	
	// Re-Initialize
	private void OnEnable()
	{
		PolyNavAgent.allAgents.Add(this);
		// Unity stops coroutines when the object is disabled. Restarting StartAttacking here sets
		// hasSwapped back to false, which makes AttackPlayer start the drop loop again.
		if(hasSwapped)
		{
			if(!isDead)
			{
				StartCoroutine("StartAttacking");
				// The integer overload gives a whole number of seconds from 2 to 11.
				shootTimer = Random.Range(2, 12);
			}
		}
	}
}
