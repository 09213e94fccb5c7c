/*
 * Controls a large worm that chases and faces the player until playerIsInFront or playerIsInBack
 * is raised; nothing in this class sets them true. UpdateAI starts FrontAttack or BackAttack, and
 * the performing flags keep only one of them running; each repeats while its flag stays set.
 * Attacks swap a segment's normal sprites for an attack version, fire a projectile from that
 * segment and push the body back from frontPoint. attackTimer is refreshed throughout an attack,
 * so chasing resumes only after it runs out afterwards.
 */
using UnityEngine;
using System.Collections;

public class JungleWormLarge : BasePathFindingAI
{
	[Header ("Jungle Worm")]

	public bool playerIsInFront;
	public bool playerIsInBack;

	bool performingFrontAttack;
	bool performingBackAttack;
	public Transform frontPoint;
	float attackTimer;

	/// <summary>
	/// bodyParts, originalBodyParts, shotSpawnLocations and shotDirection are matched by index, one
	/// entry per segment, and the attacks read indexes 0 to 2.
	/// </summary>
	public GameObject[] bodyParts;
	public GameObject[] originalBodyParts;
	public Transform[] shotSpawnLocations;
	public Transform[] shotDirection;

	public override void Init ()
	{
		base.Init ();
		
		isChasingAfterPlayer = true;
		
		isLookingAtPlayer = true;
		
		
	
	}
	
	public override void UpdateAI ()
	{
		
		base.UpdateAI ();

		if(playerIsInFront == true && performingFrontAttack == false && performingBackAttack == false)
		{
			performingFrontAttack = true;
			// Clearing the other flag means the front attack wins when both flags are set on the
			// same call.
			playerIsInBack = false;
			StartCoroutine ("FrontAttack");
		}

		if(playerIsInBack == true && performingBackAttack == false && performingFrontAttack == false)
		{
			performingBackAttack = true;
			playerIsInFront = false;
			StartCoroutine ("BackAttack");
		}

		// While positive the timer just counts down; once negative it is reset to 12 s and the
		// worm returns to chasing and swimming.
		if(attackTimer >= 0.0f)
		{
			attackTimer -= Time.deltaTime * 1.0f;
		}else{
			attackTimer = 12.0f;
			isChasingAfterPlayer = true;
			lookAtPlayerSpeed = 0.4f;
			isLookingAtPlayer = true;
			animator.SetBool("Swimming", true);
			animator.SetBool("Attacking", false);


		}


		
	}

	IEnumerator FrontAttack()
	{
		while(playerIsInFront == true)
		{
			attackTimer = 10.0f;
			reverseLookDirection = true;
			lookAtPlayerSpeed = 1.75f;
			isChasingAfterPlayer = false;
			// Holds the worm still, with its look direction reversed, while it aims.
			moveDir = Vector2.zero;
			yield return new WaitForSeconds(1.25f);
			animator.SetBool("Swimming", false);
			animator.SetBool("Attacking", true);
			yield return new WaitForSeconds(0.5f);

			int numberOfAttacks = 6;

			for(int i = 0; i < numberOfAttacks; i++)
			{
				// Int Random.Range excludes 3, so one of segments 0 to 2 is picked. The six tries
				// can repeat a segment, and tries on inactive segments fire nothing, so a round
				// fires up to six shots.
				int randomShotLocation = Random.Range(0, 3);

				if(originalBodyParts[randomShotLocation].gameObject.activeSelf == false)
				{
					continue;
				}

				SpriteRenderer[] originalBodyPartSprites = originalBodyParts[randomShotLocation].GetComponentsInChildren<SpriteRenderer>();



				for(int j = 0; j < originalBodyPartSprites.Length; j++)
				{
					// Zero alpha hides the normal segment while its attack version in bodyParts is
					// shown.
					originalBodyPartSprites[j].color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
				}

				bodyParts[randomShotLocation].SetActive(true);
				
				
				
				yield return new WaitForSeconds(0.5f);
				
					float randomDirection;
					
					// Gives an angle between -shotSpread and +shotSpread.
					randomDirection = (-1 + Random.value * 2) * shotSpread;
					
					Vector2 randomDir = shotDirection[randomShotLocation].position - transform.position;
					
					randomDir = RotateVector(randomDir, randomDirection);
					
					GameObject tempProjectile  = Instantiate(projectiles[0], shotSpawnLocations[randomShotLocation].position, Quaternion.identity) as GameObject;
					
					Vector3 rot = shotSpawnLocations[randomShotLocation].eulerAngles;
					
					
					// Subtracting 90 degrees lines the sprite's up axis up with the aim; a vector
					// pointing straight up has an atan2 of 90 and gives a z of 0.
					rot.z = Mathf.Atan2(randomDir.y, randomDir.x) * Mathf.Rad2Deg - 90.0f;
					
					tempProjectile.transform.eulerAngles = rot;
					
					BaseProjectile projectileController = tempProjectile.GetComponent<BaseProjectile>();
					
					projectileController.speed = this.projectileSpeed;
				
					projectileController.direction = (shotDirection[randomShotLocation].position - transform.position).normalized;

				projectileController.damage = projectileDamage;

				lookAtPlayerSpeed = 0.55f;

				// Recoil pushes the body away from frontPoint, scaled by the elite and harpoon
				// multipliers.
				rigidBody2D.AddForce((transform.position - frontPoint.position).normalized * (10000.0f * eliteSpeed * harpoonSpeed));
					
					
				yield return new WaitForSeconds(0.2f);

				bodyParts[randomShotLocation].SetActive(false);

				for(int j = 0; j < originalBodyPartSprites.Length; j++)
				{
					originalBodyPartSprites[j].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				}
				
				
			}
			
			lookAtPlayerSpeed = 0.8f;
			reverseLookDirection = false;
			animator.SetBool("Swimming", true);
			animator.SetBool("Attacking", false);
			yield return new WaitForSeconds(2.0f);
			// After each round the timer is set to 8 s; if the flag is down, the loop ends and
			// chasing resumes when the timer expires.
			attackTimer = 8.0f;
		}
		reverseLookDirection = false;
		performingFrontAttack = false;
		yield return 0;


	}

	IEnumerator BackAttack()
	{
		while(playerIsInBack == true)
		{
			attackTimer = 10.0f;
			lookAtPlayerSpeed = 1.75f;
			isChasingAfterPlayer = false;
			moveDir = Vector2.zero;
			yield return new WaitForSeconds(1.0f);
			animator.SetBool("Swimming", false);
			animator.SetBool("Attacking", true);
			yield return new WaitForSeconds(0.4f);

			// Unlike the front attack, all three segments switch to their attack version together.
			for(int i = 0; i < 3; i++)
			{
				SpriteRenderer[] originalBodyPartSprites = originalBodyParts[i].GetComponentsInChildren<SpriteRenderer>();
				
				
				
				for(int j = 0; j < originalBodyPartSprites.Length; j++)
				{
					originalBodyPartSprites[j].color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
				}
				
				bodyParts[i].SetActive(true);

			}

			yield return new WaitForSeconds(0.5f);

			// One volley: each active segment fires once in the same frame, with a 30000-scale
			// recoil per shot.
			for(int i = 0; i < 3; i++)
			{

				if(originalBodyParts[i].gameObject.activeSelf == false)
				{
					continue;
				}

				

				float randomDirection;
				
				randomDirection = (-1 + Random.value * 2) * shotSpread;
				
				Vector2 randomDir = transform.forward * 3.0f - transform.position;
				
				randomDir = RotateVector(randomDir, randomDirection);
				
				GameObject tempProjectile  = Instantiate(projectiles[0], shotSpawnLocations[i].position, Quaternion.identity) as GameObject;
				
				Vector3 rot = shotSpawnLocations[i].eulerAngles;
				
				
				rot.z = Mathf.Atan2(randomDir.y, randomDir.x) * Mathf.Rad2Deg - 90.0f;
				
				tempProjectile.transform.eulerAngles = rot;
				
				BaseProjectile projectileController = tempProjectile.GetComponent<BaseProjectile>();
				
				projectileController.speed = this.projectileSpeed;
				
				projectileController.direction = (shotDirection[i].position - transform.position).normalized;
				
				projectileController.damage = projectileDamage;

				lookAtPlayerSpeed = 0.2f;

				rigidBody2D.AddForce((transform.position - frontPoint.position).normalized * (30000.0f * eliteSpeed * harpoonSpeed));
				Debug.Log("test");
				attackTimer = 10.0f;
			}
			yield return new WaitForSeconds(0.6f);

			for(int i = 0; i < 3; i++)
			{
				SpriteRenderer[] originalBodyPartSprites = originalBodyParts[i].GetComponentsInChildren<SpriteRenderer>();
				
				
				
				for(int j = 0; j < originalBodyPartSprites.Length; j++)
				{
					originalBodyPartSprites[j].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				}
				
				bodyParts[i].SetActive(false);
				
			}

			animator.SetBool("Swimming", true);
			animator.SetBool("Attacking", false);
			yield return new WaitForSeconds(1.0f);
		}
		reverseLookDirection = false;
		performingBackAttack = false;
		yield return 0;
		
		
	}
	void OnEnable()
	{
		PolyNavAgent.allAgents.Add (this);
		// Clearing the flags lets UpdateAI start a new attack after the object is enabled again.
		performingBackAttack = false;
		performingFrontAttack = false;
		isFiringProjectiles = false;
	}
	
	
}
