using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// DESERT SNAKE

public class DesertSnake : BasePathFindingAI {

	//----------Public Variables----------
	public float closedCircleDistance = 3f;
	public float circleCloseSpeed = 1f;
	public float attackTimer = 12f;
	[Header("Desert Snake Variables")]
	public Animator headAnimator;
	public Transform forwardPoint;
	public float circleMoveSpeed;
	public float circleAccelSpeed;
	private float originalCircleDistance;
	private float originalCircularUpdateSpeedReducer;
	private float originalNonPathFindingSpeed;
	private float originalNonPathFindingAcceleration;

	//----------Behavior Variables----------
	string movementPattern = "circlePlayer";
	bool hasSwapped = false;
	float originalAttackTimer;

	private SpriteRenderer[] bodyRenderers; // For Changing Sprite Order
	public BoxCollider2D mouth;

    //---------- Initialize ----------
	public override void Init()
	{
		isAttacking = false;
        StartCoroutine("BeginAttack");
		originalAttackTimer = attackTimer;

		originalCircleDistance = circleDistance;
		originalCircularUpdateSpeedReducer = circularUpdateSpeedReducer;
		
		originalNonPathFindingAcceleration = nonPathfindingAcceleration;
		originalNonPathFindingSpeed = nonPathfindingMaxSpeed;
		
		attackTimer = originalAttackTimer*Random.Range(0.5f, 1.5f);
		
		base.Init();
		
		mouth.enabled = false;

		StartCoroutine("Flee"); //Flee first, then go for in for an attack

		isLookingAtHeading = true;
		usingPathfinding = false;

		//Get all Sprite Renderers and Change Sprite Layer Order
		bodyRenderers = GetComponentsInChildren<SpriteRenderer>();
		for(int s = 0; s < bodyRenderers.Length; s++)
		{
			bodyRenderers[s].sortingOrder -= 25;
		}
	}
	
	private IEnumerator BeginAttack()
	{
		yield return new WaitForSeconds(Random.Range(0.1f, 5f));
		isAttacking = true;
	}
	
	//---------- Update AI ----------
    public override void UpdateAI()
    {
        base.UpdateAI(); // Derived from AIBase.cs
        if(isAttacking) AttackPlayer();
    }

    void AttackPlayer()
    {	
    	// Physics Pattern
    	if(movementPattern == "jumpJump")
    	{
    		if(Vector2.Distance(seekPoint, transform.position) < 3f)
    		{
    			physicsVariationUpdateTimer = 0f; //We are near the point we're supposed to be. Move to the next circle point
    		}
    	}
    	else if(movementPattern == "circlePlayer" && !hasSwapped)
    	{
    		attackTimer = 500f;
    		hasSwapped = true;
    		circleTurnRight = true; // Circle towards the Fish Player
    		
    		isLookingAtHeading = true; // Look at heading direction
    		usingPathfinding = false; // Not Using Pathing anymore
    		
    		isCirclingPlayerWithPhysics = true; // Circle the Player only
    		isChasingAfterPlayerWithPhysics = false;
    		StartCoroutine("CircleIn");
    	}
    	// Chase Player
    	else if(movementPattern == "chasePlayer" && !hasSwapped)
    	{
    		hasSwapped = true;
    		isChasingAfterPlayerWithPhysics = true;
    		isMovingToRandomPointAroundPlayerWithPhysics = false;
    	}
    	else if(movementPattern == "chasePlayer" && Vector2.Distance(player.transform.position, transform.position) < 12f)
    	{
    		movementPattern = "circlePlayer";
    		hasSwapped = false;
    	}
    	
    	//Timer for Attack
    	if(attackTimer >= 0f)
    	{
    		attackTimer -= Time.deltaTime * 1f;
    	}
    	else if(movementPattern == "jumpJump")
    	{
    		movementPattern = "chasePlayer";
    		hasSwapped = false;
    	}
    }
    
    IEnumerator CircleIn()
    {
    	// Speed up animation
    	animator.speed = 1.5f;
    	
    	//Make it slower turning and stopping
    	rigidBody2D.drag = 10f;
    	rigidBody2D.angularDrag = 10f;
    	
    	// Overshoot
    	while(circleAccelSpeed > nonPathfindingAcceleration)
    	{
    		lookAtHeadingSpeed = Mathf.MoveTowards(lookAtHeadingSpeed, 2.5f, Time.deltaTime * circleCloseSpeed*5f);
    		nonPathfindingAcceleration = Mathf.MoveTowards(nonPathfindingAcceleration, circleAccelSpeed, Time.deltaTime * circleCloseSpeed*5f);
    		nonPathfindingMaxSpeed = Mathf.MoveTowards(nonPathfindingMaxSpeed, circleMoveSpeed, Time.deltaTime * circleCloseSpeed*5f);
    		yield return 0;
    	}
    	nonPathfindingAcceleration = circleAccelSpeed;
    	nonPathfindingMaxSpeed = circleMoveSpeed;
		
    	// Wait before Pouncing
    	yield return new WaitForSeconds(3f*Random.Range(0.6f, 1.4f));
    	
    	// Pounce
    	mouth.enabled = true;
    	headAnimator.SetBool("curlBite", true);
    	
    	headAnimator.speed = 1f;
    	
    	// Increase Circle Speed from Initial Speed
		lookAtHeadingSpeed = 3f;
		nonPathfindingAcceleration = 50f;
		nonPathfindingMaxSpeed *= Random.Range(0.4f, 1.2f);

    	bool hasCurled = false;
    	while(circleDistance > closedCircleDistance)
    	{
    		nonPathfindingMaxSpeed = Mathf.MoveTowards(nonPathfindingMaxSpeed, 140f, Time.deltaTime * circleCloseSpeed*1f);
    		circleDistance = Mathf.MoveTowards(circleDistance, closedCircleDistance, Time.deltaTime*circleCloseSpeed);
    		circularUpdateSpeedReducer = Mathf.MoveTowards(circularUpdateSpeedReducer, 2f, Time.deltaTime * circleCloseSpeed);
    		
    		if(circleDistance < 3f && !hasCurled)
    		{
    			hasCurled = true;
    			animator.speed = 1f;
    			animator.SetBool("isCurling", true);
    			animator.SetBool("isSwimming", false);
    		}
    		yield return 0;
    	}
		
		// Curl the head back for animation
    	headAnimator.speed = 2.5f;
    	headAnimator.SetBool("normal", true);
    	headAnimator.SetBool("curlBite", false);
    	
    	
    	// Flee State
    	StartCoroutine("Flee");
    }

    IEnumerator Flee()
    {	
    	// Disable Mouth Collider
    	mouth.enabled = false;
    	
    	movementPattern = "jumpJump";
    	
    	// Turn off Timer so attacks repeat every time we go back to circle
    	tempPhysicsVariationUpdateTimer = 5f;
    	
    	//Get the snake to undulate again
    	lookAtHeadingSpeed = 0.75f;
    	isMovingToRandomPointAroundPlayerWithPhysics = true;
    	isCirclingPlayerWithPhysics = false;
    	
    	//Animations
    	animator.SetBool("isSwimming", true);
    	animator.SetBool("isCurling", false);
    	animator.speed = 0.5f;
    	rigidBody2D.velocity = rigidBody2D.velocity/12f;
    	rigidBody2D.angularVelocity = rigidBody2D.angularVelocity/12f;
    	
    	nonPathfindingMaxSpeed = 2f;
    	nonPathfindingAcceleration = 1f;
    	yield return new WaitForSeconds(1f);
    	
    	// Undulate Again
    	headAnimator.speed = 1f;
    	rigidBody2D.angularVelocity = 0f;
    	
    	animator.speed = 0.8f;
    	nonPathfindingMaxSpeed = 5f;
    	nonPathfindingAcceleration = 6f;
    	yield return new WaitForSeconds(1f);
    	
    	//Turn on Fish Physics for it to turn back to attack
    	rigidBody2D.drag = 0f;
    	rigidBody2D.angularDrag = 0f;
    	
    	animator.speed = 1f;
    	
    	//Wait and Attack
    	circleDistance = originalCircleDistance;
    	circularUpdateSpeedReducer = originalCircularUpdateSpeedReducer;
    	nonPathfindingAcceleration = originalNonPathFindingAcceleration;
    	nonPathfindingMaxSpeed = originalNonPathFindingSpeed;
    	attackTimer = originalAttackTimer * Random.Range(0.8f, 1.2f);
    	
    	hasSwapped = false;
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
}
