/*
 * Runs a three-headed hopping enemy through the same hop, land and attack loop as the other jungle
 * frogs. The loop is gated by landTimer, which is held at 100 during each action and set to 0 when
 * it ends. Its attack fires the three head animators instead of one tongue, and its Animator uses
 * the Jump and Land parameters.
 */
using UnityEngine;
using System.Collections;

public class JungleFrogMedium : BasePathFindingAI
{
	public float attackCooldown;
	bool isHopping;
	bool isLanding;
	bool hasSwitched;
	bool begunHop;
	bool begunLand;
	public Animator leftHead;
	public Animator rightHead;
	public Animator middleHead;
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
		landTimer = 100.0f;
		aiUpdateTimer = 100.0f;
		isLookingAtHeading = false;
		isLookingAtPlayer = true;
		lookAtPlayerSpeed = 1.15f;
		yield return new WaitForSeconds(1.5f);
		// Random.Range with int arguments returns 0 to 99, so values 0 to 80 give an 81 percent
		// chance of the staggered attack; the rest fire all three heads together.
		float randomCoin = Random.Range(0, 100);
		if(randomCoin <= 80)
		{
			bool[] hasBeenUsed = new bool[3];
			for(int i = 0; i < 3; i++)
			{
				// Draws heads until each of the three has fired once, and a repeat draw undoes the
				// step with i-- and waits a frame. For draws 2, 2, 0, 1 the right head fires, one
				// frame is lost, then the left and middle heads follow 0.5 s apart.
				int randomHead = Random.Range(0, 3);

				if(randomHead == 0 && hasBeenUsed[0] == false)
				{
					leftHead.Play(0);
					hasBeenUsed[randomHead] = true;
					yield return new WaitForSeconds(0.5f);
					
				}else if(randomHead == 1 && hasBeenUsed[1] == false)
				{
					middleHead.Play(0);
					hasBeenUsed[randomHead] = true;
					yield return new WaitForSeconds(0.5f);
					
				}else if(randomHead == 2 && hasBeenUsed[2] == false)
				{
					rightHead.Play(0);
					hasBeenUsed[randomHead] = true;
					yield return new WaitForSeconds(0.5f);
					
				}else{
					i--;
					yield return 0;
				}
			}

		}else{
			leftHead.Play(0);
			rightHead.Play(0);
			middleHead.Play(0);
			yield return new WaitForSeconds(1.0f);
		}
		yield return new WaitForSeconds(1.75f);
		waitVariationForUpdateTimer = 0.0f;
		// Hands control back to UpdateAI, which attacks again if the player is still within 9
		// units.
		landTimer = 0.0f;
		StopCoroutine("TongueOut");
	}

	IEnumerator Landing()
	{
		landTimer = 100.0f;
		isLookingAtHeading = true;
		isLookingAtPlayer = false;
		animator.SetBool("Jump", false);
		animator.SetBool("Land", true);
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
		yield return new WaitForSeconds(2.0f);
		animator.SetBool("Jump", true);
		animator.SetBool("Land", false);
		yield return new WaitForSeconds(0.4f);
		maxSpeed = hopSpeed;
		mass = hopMass;
		rotateSpeed = 7.5f;
		lookAtHeadingSpeed = 0.5f;
		StopCoroutine("Hop");
	}
	
	void OnEnable ()
	{
		// Only registers the agent; the first hop comes from UpdateAI, since Init sets isHopping.
		PolyNavAgent.allAgents.Add (this);
	}
}
