/*
 * Drives a smaller spider that pathfinds to random points around the player and, on a timer,
 * slows, turns its head toward the player and fires one shot. Attacking depends only on
 * isAttacking, which is not set here. On each tick AttackPlayer steers the head, turns movement on
 * the first time it runs, counts down shootTimer and starts FireProjectile. FireProjectile sets
 * rotateHead while it runs and then restores speeds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Desert Spiderling

public class DesertSpiderling : BasePathFindingAI {

	//----------Public Variables----------
	[Header("Desert Spiderling")]
	string movementPattern = "circlePlayer";
	public float shootTimer = 4f;
	public float slowMoveSpeed = 6f;
	public Animator headAnimator;
	private float temporaryShootTimer;
	private bool hasSwapped = false;
	private bool rotateHead = false;
	private Transform head;
	public Transform forwardLocation;
	private float originalMoveSpeed;
	Animator[] legAnimators;
	
	//---------- Initialize ----------
	public override void Init()
	{
		gameObject.name = "The Erakno Spitter";
		
		originalMoveSpeed = maxSpeed;
		temporaryShootTimer = shootTimer;
		animator.speed = 0.5f;
		base.Init();	
		
		//Defaults
		isLookingAtPlayer = false;
		usingPathfinding = true;
		
		// This array can include headAnimator and an Animator on this object, so their speeds are
		// randomized as well.
		legAnimators = GetComponentsInChildren<Animator>();
		for(int l = 0; l < legAnimators.Length; l++)
		{
			legAnimators[l].speed = Random.Range(1.2f, 1.6f);
		}
		
		head = headAnimator.transform;
	}

	//---------- Update AI ----------
    public override void UpdateAI()
    {
        base.UpdateAI(); // Derived from AIBase.cs
        if(isAttacking) AttackPlayer();
    }

    void AttackPlayer()
    {
    	// The head turns to the player's angle plus 90 and lerps a fraction of the way each frame,
    	// based on deltaTime times 2. The else branch keeps turning it back until its local
    	// rotation is exactly zero, which a lerp only nears, so it usually runs every frame.
    	if(rotateHead)
    	{
    		Vector2 heading = (player.transform.position - transform.position).normalized;
			float tempAngle = Mathf.Atan2(heading.y, heading.x) * Mathf.Rad2Deg;
			Quaternion spriteRotation = Quaternion.AngleAxis(tempAngle + 90, Vector3.forward);
			head.rotation = Quaternion.Lerp(head.rotation, spriteRotation, Time.deltaTime*2f);
    	}
    	else if(!rotateHead && (head.localEulerAngles != Vector3.zero))
    	{
    		//Rotate head back to look forward
			Vector2 headingForward = (forwardLocation.position - transform.position).normalized;
			float tempAngleForward = Mathf.Atan2(headingForward.y, headingForward.x) * Mathf.Rad2Deg;
			Quaternion spriteRotationForward = Quaternion.AngleAxis(tempAngleForward + 90, Vector3.forward);
			head.rotation = Quaternion.Lerp(head.rotation, spriteRotationForward, Time.deltaTime*2f);
    	}
    	
    	if(movementPattern == "circlePlayer" && !hasSwapped)
    	{
    		hasSwapped = true;
    		isLookingAtHeading = true; // Look at heading direction
    		usingPathfinding = true;
    		isMovingToRandomPointAroundPlayer = true;
    	}
    	
    	// If We are circling the player, countdown the timer
    	if(movementPattern == "circlePlayer")
    	{
    		// Timer
    		shootTimer -= Time.deltaTime*1f;
    		if(shootTimer <= 0f)
    		{
    			// Parking the timer at 1000 stops a second FireProjectile from starting while one
    			// is running.
    			shootTimer = 1000f;
    			StartCoroutine("FireProjectile");
    		}
    	}
    }
    
  	//Firing
	IEnumerator FireProjectile()
	{
		// For about 1.9 s the spider slows, looks at the player and turns its head; the shot comes
		// 1.4 s after the start.
		rotateHead = true;
		isLookingAtHeading = false;
		isLookingAtPlayer = true;
		foreach(var anim in legAnimators)
		{
			anim.speed = Random.Range(0.8f, 1.2f);
		}
		maxSpeed = slowMoveSpeed;
		yield return new WaitForSeconds(1f);
		
		headAnimator.Play(0);
		projectileCooldown = 0f;
		
		yield return new WaitForSeconds(0.4f);
		
		isFiringProjectiles = true;
		isSingleShotting = true;
		
		yield return new WaitForSeconds(0.5f);
		
		maxSpeed = originalMoveSpeed;
		foreach(var anim in legAnimators)
		{
			anim.speed = Random.Range(1.2f, 1.6f);
		}
		rotateHead = false;
		// With the default 4 the next shot is 2–4 s away.
		shootTimer = temporaryShootTimer*Random.Range(0.5f, 1f);
		isFiringProjectiles = false;
		isSingleShotting = false;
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
		// hasSwapped is only true after the first attacking tick, so a re-enabled spiderling that
		// is alive gets a fresh 0.1–5 s shot delay.
		if(hasSwapped)
		{
			if(!isDead)
			{
				shootTimer = Random.Range(0.1f, 5f);
			}
		}
	}
}
