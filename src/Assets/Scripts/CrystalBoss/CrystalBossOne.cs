/*
 * Runs the boss as a loop of coroutines started by name: the first Attack call starts Charge,
 * Charge hands off to TailWag, TailWag starts FireProjectiles and ends in Swim, and Swim starts
 * Charge again. Each phase rewrites the shared accel, maxSpeed, moveDir and look-speed fields and
 * the animator bools. Attack turns the boss toward the target only while the charge bool is set.
 * Once health reaches zero, Attack stops the phases and loads the GameOver scene five seconds
 * later.
 */
using UnityEngine;
using System.Collections;

public class CrystalBossOne : BigFishAI {


		private float tempAccel;
		private float tempMaxSpeed;

		public float chaseAccel;
		public float chaseMaxSpeed;

		public float chargeWaitAccel;
		public float chargeWaitMaxSpeed;

		public float chargeAccel;
		public float chargeMaxSpeed;
		public float chargeDelay;
		public float chargeCooldown;

		/// <summary>
		/// Number of evenly spaced directions around the target that Charge picks from; Range only
		/// limits the Inspector, and the value must not be zero since Charge divides by it.
		/// </summary>
		[Range(2,8)]
		public int numPoints;
		public float radius;

		public float tailWagAcceleration;
		public float tailWagMaxSpeed;
		public float tailSwingLength;

		// Boss Charge Variables
		private Vector3 seekPoint;
		private float seekAngle;
		private Vector2 point;
		
		// Boss State
		private bool inAttackSequence;

		// Boss Weak Points
		public GameObject[] weakPoints;

		// Projectiles to shoot
		public GameObject[] projectiles;
		private Transform spikeSpawnPoint1;
		private Transform spikeSpawnPoint2;
		private Transform spikeSpawnPoint3;
		private Transform spikeSpawnPoint4;

		public float shootCooldownTimer;

		/// <summary>
		/// Index into weakPoints of the point TailWag watches; starting at 3 means weakPoints needs
		/// at least four entries, and each deactivation moves it down by one.
		/// </summary>
		private int currentWeakPoint = 3;

		private Transform fleshBody;
		private bool hasSwitched;

		public AudioClip bossRoar;

		/// <summary>
		/// The child paths below must exist in the boss hierarchy, since Transform.Find returns
		/// null otherwise.
		/// </summary>
		public override void Init() {
				
				base.Init();

				fleshBody = transform.Find("BossSprite/HeadTemp/FleshBody");

				anim.speed = .5f;


				spikeSpawnPoint1 = transform.Find("BossSprite/SpikeSpawnPoint1");
				spikeSpawnPoint2 = transform.Find("BossSprite/SpikeSpawnPoint2");
				spikeSpawnPoint3 = transform.Find("BossSprite/SpikeSpawnPoint3");
				spikeSpawnPoint4 = transform.Find("BossSprite/SpikeSpawnPoint4");
		}
		
    public override void Attack() {		
							

				// inAttackSequence is only ever set to true, so the roar and the Charge start
				// happen on the first Attack call alone.
				if (!inAttackSequence) {

						// Invoke after the fish hits the trigger
						GetComponent<AudioSource>().PlayOneShot(bossRoar, 1);

						inAttackSequence = true;
						StartCoroutine ("Charge");
				}

				// Go to our target
				if (anim.GetBool("charge")) {
						LookAtTarget();
				} else {
						LookAtHeading();
				}

				if (health <= 0 && !hasSwitched) {

						fleshBody.GetComponent<Collider2D>().enabled = true;

						// The phases were started by string name, so they must be stopped by the
						// same names.
						StopCoroutine("Charge");
						StopCoroutine("TailWag");
						StopCoroutine("FireProjectiles");
						StopCoroutine("Swim");

						StartCoroutine("LoadGameOver");
						hasSwitched = true;
				}


		}

		IEnumerator LoadGameOver() {

				Debug.Log("hit");

				yield return new WaitForSeconds(5);

				Application.LoadLevel("GameOver");
		}

		IEnumerator Charge() {		
			
				// Make the boss more tracking
				lookAtTargetSpeed = .75f;
				lookAtHeadingSpeed = .5f;

				// Gets the angle for the seek point and converts to a vector
				seekAngle = Mathf.PI * 2 / numPoints * Random.Range(0, numPoints);
		
				point.x = Mathf.Cos(seekAngle);
				point.y = Mathf.Sin(seekAngle);

				seekPoint = target.transform.position + (Vector3)point * radius;

				// Seek to the attack point

				accel = chaseAccel;
				maxSpeed = chaseMaxSpeed;

				// moveDir is set once here and held through the four-second wind-up below.
				moveDir = Seek(target.position);

				accel = chargeWaitAccel;
				maxSpeed = chargeWaitMaxSpeed;

				// Wind up the charge
				anim.speed = 1;
				anim.SetBool("swim", false);
				anim.SetBool("charge", true);
				yield return new WaitForSeconds(4);
				anim.speed = 0;

				GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		
                // Charge to the position
				accel = chargeAccel;
				maxSpeed = chargeMaxSpeed;
				// Starting at 100 forces at least one pass; the loop re-aims every frame and ends
				// only once the boss is within 5 units of the target.
				float distance = 100;
				while (distance > 5) {

						moveDir = Seek(target.position);
						distance = Vector2.Distance((Vector2)transform.position, (Vector2)target.transform.position);
						yield return 0;
				}
				
				anim.speed = 1;
				anim.SetBool("charge", false);
				anim.SetBool("open", true);

				accel = chargeWaitAccel;
				maxSpeed = chargeWaitMaxSpeed;

				// Give the player some time to breathe before attacking again
				yield return new WaitForSeconds(chargeCooldown);

				if (inAttackSequence) {
						StartCoroutine ("TailWag");
				}
		}

		IEnumerator TailWag() {

				StartCoroutine("FireProjectiles");

				lookAtTargetSpeed = .2f;
				lookAtHeadingSpeed = .2f;

				anim.speed = 1;
				anim.SetBool("open", false);
				anim.SetBool("swim", false);
				anim.SetBool("tailSwing", true);

				// Tail swing and fire the projectiles to aim out in between the tail wag
				accel = tailWagAcceleration;
				maxSpeed = tailWagMaxSpeed;


				float timer = 0;
				while (timer < tailSwingLength) {
					
						// Break if the boss is dead
						if (health <= 0) {
								StopCoroutine("TailWag");
								break;
						}

						// Hit basal vein, go back to swimming
						if (!weakPoints[currentWeakPoint].activeSelf) {
								currentWeakPoint--;
								StartCoroutine("Swim");
								StopCoroutine("FireProjectiles");
								yield break;
						}

						// Tail wag
						seekPoint = target.transform.position + (Vector3)point * radius;
						// The negated Seek steers away from the point offset from the target in
						// the direction Charge chose.
						moveDir = -Seek(seekPoint);

						timer += Time.deltaTime;
						yield return 0;
				}

				// Swim, scared about our tail
				StartCoroutine("Swim");
				StopCoroutine("FireProjectiles");
				

				yield return 0;
		}

		/// <summary>
		/// Waits 12 seconds, fires two volleys a quarter second apart with one projectile from each
		/// of the four spawn points aimed at the target, then starts itself again, so it repeats
		/// about every 12.5 seconds until TailWag or Swim stop it by name.
		/// </summary>
		IEnumerator FireProjectiles() {

				// Break if the boss is dead
				if (health <= 0) {
						StopCoroutine("FireProjectiles");
				}

				yield return new WaitForSeconds(12);

				// Break if the boss is swimming
				if (anim.GetBool("swim")) {
						StopCoroutine("FireProjectiles");
						yield return 0;
				}

				// Projectiles
				for (int i = 0; i < 2; i++) {	

						// Break if the boss is dead
						if (health <= 0) {
								StopCoroutine("FireProjectiles");
								break;
						}
						
						// Random.Range with ints excludes the upper bound, giving 0 to 3, so
						// projectiles needs at least four entries.
						int spawnRandom = Random.Range(0, 4);
						GameObject projectile1 = (GameObject)Instantiate(projectiles[spawnRandom], spikeSpawnPoint1.position, Quaternion.identity);
						spawnRandom = Random.Range(0, 4);
						GameObject projectile2 = (GameObject)Instantiate(projectiles[spawnRandom], spikeSpawnPoint2.position, Quaternion.identity);
						
						spawnRandom = Random.Range(0, 4);
						GameObject projectile3 = (GameObject)Instantiate(projectiles[spawnRandom], spikeSpawnPoint3.position, Quaternion.identity);
						spawnRandom = Random.Range(0, 4);
						GameObject projectile4 = (GameObject)Instantiate(projectiles[spawnRandom], spikeSpawnPoint4.position, Quaternion.identity);

						projectile1.GetComponent<BaseProjectile>().direction = (target.transform.position-spikeSpawnPoint1.transform.position).normalized;
						projectile2.GetComponent<BaseProjectile>().direction = (target.transform.position-spikeSpawnPoint2.transform.position).normalized;

						projectile3.GetComponent<BaseProjectile>().direction = (target.transform.position-spikeSpawnPoint3.transform.position).normalized;
						projectile4.GetComponent<BaseProjectile>().direction = (target.transform.position-spikeSpawnPoint4.transform.position).normalized;

						yield return new WaitForSeconds(.25f);
				}

				StartCoroutine("FireProjectiles");
		
		}
		
		/// <summary>
		/// Waits 1.5 seconds, then for 6 seconds steers away from the seek point around the target
		/// before starting Charge again.
		/// </summary>
		IEnumerator Swim() {

				StopCoroutine("FireProjectiles");

				yield return new WaitForSeconds(1.5f);

				accel = .75f;
				maxSpeed = 10;

				anim.speed = .5f;
				anim.SetBool("tailSwing", false);
				anim.SetBool("swim", true);

				float timer = 0;
				while (timer < 6) {
				
						seekPoint = target.transform.position + (Vector3)point * radius;
						moveDir = -Seek(seekPoint);

						timer += Time.deltaTime;
						yield return 0;
				}

				StartCoroutine("Charge");

				yield return 0;
		}
}
