/*
 * Controls a medium worm that chases and faces the player, and attacks while playerIsInFront or
 * playerIsInBack is set; nothing in this class raises them. UpdateAI lets only one attack
 * coroutine run, marked by the performing flags, and each attack loops while its flag stays set. A
 * round is a 1.25 s wind-up, a forced attack animation, a double-size projectile from
 * projectileSpawnLocations[0], a recoil push away from frontPoint and a 3 s pause.
 */
using UnityEngine;
using System.Collections;

public class JungleWormMedium : BasePathFindingAI
{
	[Header ("Jungle Worm")]

	public bool playerIsInFront;
	public bool playerIsInBack;
	
	bool performingFrontAttack;
	bool performingBackAttack;
	public Transform frontPoint;
	float attackTimer;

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
			// When both flags are set on one call, the front attack starts and the back flag is
			// cleared.
			playerIsInBack = false;
			StartCoroutine ("FrontAttack");
		}

		if(playerIsInBack == true && performingBackAttack == false && performingFrontAttack == false)
		{
			performingBackAttack = true;
			playerIsInFront = false;
			StartCoroutine ("BackAttack");
		}

		// Each round keeps attackTimer at 8 s, so the chase reset below fires only about 8 s after
		// the last round ends.
		if(attackTimer >= 0.0f)
		{
			attackTimer -= Time.deltaTime * 1.0f;
		}else{
			attackTimer = 10.0f;
			isChasingAfterPlayer = true;
			lookAtPlayerSpeed = 0.5f;
			isLookingAtPlayer = true;
			animator.SetBool("Swim", true);
			animator.SetBool("Attack", false);


		}


		
	}

	IEnumerator FrontAttack()
	{
		while(playerIsInFront == true)
		{
			attackTimer = 8.0f;
			reverseLookDirection = true;
			lookAtPlayerSpeed = 1.5f;
			isChasingAfterPlayer = false;
			moveDir = Vector2.zero;
			yield return new WaitForSeconds(1.25f);
			animator.SetBool("Swim", false);
			animator.SetBool("Attack", true);
			// Playing the state directly starts the attack animation at once instead of waiting
			// for the parameter transition.
			animator.Play("JunglePoisonWormMediumAttack");
			yield return new WaitForSeconds(0.8f);
			
			
			float randomDirection;
			
			// Random offset between -shotSpread and +shotSpread, applied to the aim vector used
			// for the sprite's rotation.
			randomDirection = (-1 + Random.value * 2) * shotSpread;
			
			Vector2 randomDir = frontPoint.position - transform.position;
			
			randomDir = RotateVector(randomDir, randomDirection);
			
			GameObject tempProjectile  = Instantiate(projectiles[0], projectileSpawnLocations[0].position, Quaternion.identity) as GameObject;
			
			tempProjectile.transform.localScale *= 2.0f;
			
			Vector3 rot = tempProjectile.transform.eulerAngles;
			
			
			// Minus 90 degrees lines the sprite's up axis up with the aim; an aim of (1, 0) gives
			// a z of -90.
			rot.z = Mathf.Atan2(randomDir.y, randomDir.x) * Mathf.Rad2Deg - 90.0f;
			
			tempProjectile.transform.eulerAngles = rot;
			
			BaseProjectile projectileController = tempProjectile.GetComponent<BaseProjectile>();
			
			projectileController.speed = this.projectileSpeed;
			
			projectileController.direction = (frontPoint.position - transform.position).normalized;
			
			projectileController.damage = projectileDamage;

			animator.SetBool("Swim", true);
			animator.SetBool("Attack", false);

			lookAtPlayerSpeed = 0.2f;

			
			// Recoil after the shot, scaled by the elite and harpoon multipliers.
			rigidBody2D.AddForce((transform.position - frontPoint.position).normalized * (15000.0f * eliteSpeed * harpoonSpeed));
			
		
			
			yield return new WaitForSeconds(3.0f);
			attackTimer = 8.0f;
		}
		reverseLookDirection = false;
		performingFrontAttack = false;
		yield return 0;


	}

	/// <summary>
	/// Mirrors FrontAttack without reversing the look direction; its shot aim comes from
	/// transform.forward, and its recoil is 39000-scale instead of 15000.
	/// </summary>
	IEnumerator BackAttack()
	{
		while(playerIsInBack == true)
		{
			attackTimer = 8.0f;
			lookAtPlayerSpeed = 1.5f;
			isChasingAfterPlayer = false;
			moveDir = Vector2.zero;
			yield return new WaitForSeconds(1.25f);
			animator.SetBool("Swim", false);
			animator.SetBool("Attack", true);
			animator.Play("JunglePoisonWormMediumAttack");
			yield return new WaitForSeconds(0.8f);
			
			
			float randomDirection;
			
			randomDirection = (-1 + Random.value * 2) * shotSpread;
			
			Vector2 randomDir = transform.forward * 3.0f - transform.position;
			
			randomDir = RotateVector(randomDir, randomDirection);
			
			GameObject tempProjectile  = Instantiate(projectiles[0], projectileSpawnLocations[0].position, Quaternion.identity) as GameObject;
			
			tempProjectile.transform.localScale *= 2.0f;
			
			Vector3 rot = tempProjectile.transform.eulerAngles;
			
			
			rot.z = Mathf.Atan2(randomDir.y, randomDir.x) * Mathf.Rad2Deg - 90.0f;
			
			tempProjectile.transform.eulerAngles = rot;
			
			BaseProjectile projectileController = tempProjectile.GetComponent<BaseProjectile>();
			
			projectileController.speed = this.projectileSpeed;
			
			projectileController.direction = (frontPoint.position - transform.position).normalized;
			
			projectileController.damage = projectileDamage;

			animator.SetBool("Swim", true);
			animator.SetBool("Attack", false);

			lookAtPlayerSpeed = 0.2f;

			
			rigidBody2D.AddForce((transform.position - frontPoint.position).normalized * (39000.0f * eliteSpeed * harpoonSpeed));
			
			
			
			yield return new WaitForSeconds(3.0f);
			attackTimer = 8.0f;
		}
		reverseLookDirection = false;
		performingBackAttack = false;
		yield return 0;
		
		
	}
	void OnEnable()
	{
		PolyNavAgent.allAgents.Add (this);
		// Clearing the flags lets a new attack start after re-enabling.
		performingBackAttack = false;
		performingFrontAttack = false;
		isFiringProjectiles = false;
	}
	
	
}
