/*
 * Keeps a ranged enemy at a standoff distance: Attack flees inside closeRange, chases beyond
 * farRange, and in between stops and starts Shoot. Shoot freezes movement, waits for the
 * animator's Attack state to reach shootTiming, fires one projectile toward the target, then
 * restores movement when the clip ends and shooting after shootCooldown.
 */
using UnityEngine;
using System.Collections;

public class ShooterAI : BigFishAI {

    private float tempAccel;
		private float tempMaxSpeed;

		public float chaseAccel;
		public float chaseMaxSpeed;

		public float fleeAccel;
		public float fleeMaxSpeed;
		
		public float shootAccel;
		public float shootMaxSpeed;
    
	  [Range(0f, 1f)]
	  public float shootTiming;
		public float shootCooldown;

		public float closeRange;
		public float farRange;

    private bool canShoot;
   	private bool canMove;

		private float distance;

		public GameObject projectile;

    public override void Init() {

				base.Init();

				canShoot = true;
				canMove = true;

				tempAccel = accel;
				tempMaxSpeed = maxSpeed;
		}

		public override void Attack() {

				distance = Vector3.Distance(transform.position, target.position);
					
				if (canMove) {

						if (distance < closeRange) {

								moveDir = -Seek(target.position);
								accel = fleeAccel;
								maxSpeed = fleeMaxSpeed;

						} else if (distance > farRange) {
								
								moveDir = Seek(target.position);
								accel = chaseAccel;
								maxSpeed = chaseMaxSpeed;

						} else {

							// Shoot clears canShoot before its first yield, so only one Shoot runs
							// at a time.
							if (canShoot) {
									StartCoroutine ("Shoot");
							}

							moveDir = Vector3.zero;
							accel = shootAccel;
							maxSpeed = shootMaxSpeed;
						}
				}

				euler = transform.eulerAngles;
				
				lookDir = moveDir.normalized;
				
				// When standing still to shoot, moveDir is zero, so the object faces the target
				// instead.
				if (lookDir == Vector2.zero) {
					
						lookDir = Seek(target.position).normalized;
				}
				
				// Subtracting 90 makes the local up axis point along lookDir; for lookDir (0, 1),
				// Atan2 gives 90 and the target angle is 0.
				euler.z = Mathf.LerpAngle(euler.z, Mathf.Atan2(lookDir.y, lookDir.x) * Mathf.Rad2Deg - 90, 10 * Time.deltaTime);
				
				transform.eulerAngles = euler;
		}

		IEnumerator Shoot() {

				// Stop firing projectiles and moving
				canShoot = false;
				canMove = false;
				anim.SetBool("isAttacking", true);
				GetComponent<Rigidbody2D>().velocity = Vector2.zero;

				// Wait untill we are playing the attack animation
				while (!anim.GetCurrentAnimatorStateInfo(0).IsName("Attack")) {
						yield return 0;
				}
				// Wait until its time to fire the projectile
				while (anim.GetCurrentAnimatorStateInfo(0).normalizedTime < shootTiming) {
						yield return 0;
				}

				// Actually fire the projectile
				GameObject shot = Instantiate (projectile, transform.position, Quaternion.identity) as GameObject;
				shot.GetComponent<BaseProjectile>().direction = Seek(target.position);

				// Wait until the animation finishes
				while (anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1) {
						yield return 0;
				}

				// Start to move again
				canMove = true;
			  anim.SetBool("isAttacking", false);
				yield return new WaitForSeconds (shootCooldown);
				canShoot = true;
				
		}

}
