/*
 * Runs a small hopping enemy through the hop, land and tongue-attack loop, with shorter waits than
 * the larger frogs: a 1 s crouch before each hop, then a 1.5 s aim plus a 1.75 s attack for the
 * tongue. landTimer is held at 100 while a coroutine runs and set to 0 at its end, so UpdateAI
 * then picks TongueOut within 9 units of the player and Hop otherwise.
 */
using UnityEngine;
using System.Collections;

public class JungleFrogSmall : BasePathFindingAI
{
	public float attackCooldown;
	bool isHopping;
	bool isLanding;
	bool hasSwitched;
	bool begunHop;
	bool begunLand;
	public Animation attackAnimation;
	[Header ("Jungle Frog")]
	public float hopLength = 3.0f;
	public float hopSpeed = 10.0f;
	public float hopMass = 25.0f;
	public float landSpeed = 2.0f;
	public float landMass = 150.0f;
	float landTimer = 4.0f;

	public override void Init ()
	{
		base.Init ();

		landTimer = 100.0f;
		isMovingToRandomPointAroundPlayer = true;
		usingPathfinding = true;
		aiUpdateTimer = 100.0f;
		isHopping = true;

	}

	public override void UpdateAI ()
	{
		base.UpdateAI ();

		if(isHopping && begunHop == false)
		{
			begunHop = true;
			StartCoroutine("Hop");
		}

		// Triggers once per approach; begunLand stays set until landTimer expires.
		if(Vector2.Distance(this.transform.position, this.seekPoint) < 3.0f && begunLand == false)
		{
			begunHop = false;
			isHopping = false;
			begunLand = true;
			StartCoroutine("Landing");
		}

		if(landTimer >= 0.0f)
		{
			landTimer -= Time.deltaTime * 1.0f;
		}else{
			begunLand = false;
			landTimer = 100.0f;
			if(Vector2.Distance(this.transform.position, player.position) < 9.0f)
			{
				StartCoroutine("TongueOut");
				
			}else{
				StartCoroutine("Hop");
			}

		}
	}

	IEnumerator TongueOut()
	{
		Debug.Log("yo");
		landTimer = 100.0f;
		aiUpdateTimer = 100.0f;
		isLookingAtHeading = false;
		isLookingAtPlayer = true;
		// The frog turns toward the player for 1.5 s before the attack flag is raised.
		lookAtPlayerSpeed = 1.15f;
		yield return new WaitForSeconds(1.5f);
		animator.SetBool("Jumping", false);
		animator.SetBool("Landing", false);
		animator.SetBool("Attacking", true);
		yield return new WaitForSeconds(1.75f);
		waitVariationForUpdateTimer = 0.0f;
		landTimer = 0.0f;
	}

	IEnumerator Landing()
	{
		landTimer = 100.0f;
		isLookingAtHeading = true;
		isLookingAtPlayer = false;
		animator.SetBool("Jumping", false);
		animator.SetBool("Landing", true);
		animator.SetBool("Attacking", false);
		// Mass rises at once and speed is capped a second later, so the landing slows the frog
		// gradually.
		mass = landMass;
		yield return new WaitForSeconds(1.0f);
		maxSpeed = landSpeed;
		yield return new WaitForSeconds(1.0f);
		landTimer = 0.0f;
		waitVariationForUpdateTimer = 0.0f;
		lookAtHeadingSpeed = 1.0f;
	}

	IEnumerator Hop()
	{
		isLookingAtHeading = true;
		isLookingAtPlayer = false;
		aiUpdateTimer = 100.0f;
		landTimer = 100.0f;
		

		yield return new WaitForSeconds(1.0f);
		animator.SetBool("Jumping", true);
		animator.SetBool("Landing", false);
		animator.SetBool("Attacking", false);
		yield return new WaitForSeconds(0.4f);
		// After the 1.4 s lead-in the frog becomes light and fast for the hop.
		maxSpeed = hopSpeed;
		mass = hopMass;
		rotateSpeed = 7.5f;
		lookAtHeadingSpeed = 0.5f;

	}
	
	void OnEnable ()
	{
		PolyNavAgent.allAgents.Add (this);
	}
}
