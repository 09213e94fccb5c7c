/*
 * Drives a snake enemy that, after a random start delay, switches back and forth on a fixed
 * cooldown between roaming to random points around the player and a biting phase in which it faces
 * the player. Init and OnEnable both start AttackPlayerStart, which holds isAttacking false until
 * the delay ends. UpdateAI then calls AttackPlayer on every tick while attacking. In the biting
 * phase a separate head timer opens short windows in which CentiLookAtHeading turns the body
 * toward the player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DesertSnake2 : BasePathFindingAI {
	
	//---------- Special AI (Press) ---------
	[Header("Desert Snake")]
	private SpriteRenderer[] bodyRenderers; // For Changing Sprite Order
	public Transform forwardPoint;
	private Vector3 lookPoint;
	
	public float turnUpdateTimer = 6f;
	public float turnLength = 1f;
	public float attackTimeCooldown = 10f;
	public float turnLengthTemp;
	private float turnTimerTemp;
	private float attackTimerUpdate;
	
	private float attackAnimationTimer;
	
	private SpriteRenderer[] sprites;
    public void Awake()
    {
    }
    
    
	//---------- Initialize ----------
	public override void Init()
	{
		gameObject.name = "Sandchawer";
		physicsVariationUpdateTimer = 5f;
		
		base.Init();
		
		turnLengthTemp = turnLength;
		turnTimerTemp = turnUpdateTimer;
		
		//Get all Sprite Renderers and Change Sprite Layer Order
		bodyRenderers = GetComponentsInChildren<SpriteRenderer>();
		// Non-negative orders are mirrored and pushed down, so 3 becomes -28 and 0 becomes -25,
		// while negative orders only shift, so -2 becomes -27; every renderer ends at -25 or
		// lower.
		for(int s = 0; s < bodyRenderers.Length; s++)
		{
			if(bodyRenderers[s].sortingOrder >= 0)
			{
				bodyRenderers[s].sortingOrder = (bodyRenderers[s].sortingOrder*-1) - 25;
			}
			else
			{
				bodyRenderers[s].sortingOrder -= 25;
			}
		}


		usingPathfinding = false;
		// The default of 10 ends up somewhere between 8 and 12.
		nonPathfindingAcceleration = 10f * Random.Range(0.8f, 1.2f);
        StartCoroutine("AttackPlayerStart");
	}
	
	//---------- Update AI ----------
    public override void UpdateAI()
    {
        base.UpdateAI(); // Derived from AIBase.cs
        if(isAttacking) { AttackPlayer(); }
    }
    
    //---------- Enable ----------
    private void OnEnable()
    {
    	// This runs on every enable, adding this agent to the shared list again and restarting the
    	// delayed attack start.
    	PolyNavAgent.allAgents.Add(this);
		usingPathfinding = false;
        StartCoroutine("AttackPlayerStart");
    }

    private void AttackPlayer()
    {
    	// Head in the Fish/Player direction no matter what
    	moveDir = PhysicsSeek(forwardPoint.position);
    	
    	// The head timer and turning only advance in the biting phase, not while roaming.
    	if(!isMovingToRandomPointAroundPlayerWithPhysics)
    	{
    		//Custom Head Movement
	    	// Head Timer
	    	if(turnUpdateTimer > 0f)
	    	{
	    		turnUpdateTimer -= Time.deltaTime * 1f;
	    	}
	    	else
	    	{
	    		// With the default of 6 the next turn window opens after 6–12 s, and turnLength is
	    		// refilled so the body turns for turnLengthTemp seconds.
	    		turnUpdateTimer = turnTimerTemp * Random.Range(1f, 2f);
	    		turnLength = turnLengthTemp;
	    	}
	    	
	    	//Turn
	    	if(turnLength > 0f)
	    	{
	    		CentiLookAtHeading();
	    		turnLength -= Time.deltaTime * 1f;
	    	}
    	}
    	

    	// Attack Timer
    	if(attackAnimationTimer >= 0f)
    	{
    		attackAnimationTimer -= Time.deltaTime * 1f;
    	}
    	else
    	{
    		attackAnimationTimer = 4f;
    	}

    	// attackTimerUpdate starts at 0, so the first phase switch happens on the second attacking
    	// tick; after that each phase lasts about attackTimeCooldown seconds.
    	if(attackTimerUpdate >= 0f)
    	{
    		attackTimerUpdate -= Time.deltaTime * 1f;
    	}
    	else
    	{
    		// Alternate Between Two Types of Movement
    		if(!isMovingToRandomPointAroundPlayerWithPhysics)
    		{
    			//Chase Player
				isLookingAtPlayer = false;
				isLookingAtHeading = true;
    			isMovingToRandomPointAroundPlayerWithPhysics = true;
    			animator.SetBool("Swim", true);
    			animator.SetBool("Attack", false);
    		}
    		else
    		{
    			// Attack Player by Biting
    			isLookingAtHeading = false;
    			isLookingAtPlayer = true;
    			isMovingToRandomPointAroundPlayerWithPhysics = false;
    			animator.SetBool("Attack", true);
    			animator.SetBool("Swim", false);
    		}
    		
    		attackTimerUpdate = attackTimeCooldown;
    	}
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
	
	private IEnumerator AttackPlayerStart()
	{
		isAttacking = false;
		
		// The integer overload excludes its maximum, so the delay is a whole number of seconds
		// from 0 to 5.
		yield return new WaitForSeconds(Random.Range(0, 6));
		isAttacking = true;
	}
	
	/// <summary>
	/// The target angle is atan2 of the look direction minus 90, which points the transform's up
	/// axis at the player; for example, a player directly to the right gives a target of -90.
	/// LerpAngle takes the shortest way round, moving by lookAtHeadingSpeed times deltaTime each
	/// call.
	/// </summary>
	public void CentiLookAtHeading()
	{
		if(!reverseLookDirection)
			lookDir = (player.position - transform.position).normalized;
		else 
			lookDir = (transform.position - player.position).normalized;
		euler = transform.eulerAngles;
		euler.z = Mathf.LerpAngle (euler.z, Mathf.Atan2 (lookDir.y, lookDir.x) * Mathf.Rad2Deg - 90, lookAtHeadingSpeed * Time.deltaTime);
		transform.eulerAngles = euler;
		lookAtEuler = euler;
	}
}
