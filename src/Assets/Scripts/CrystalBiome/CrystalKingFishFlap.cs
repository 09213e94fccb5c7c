/*
 * Fires aimed shots from this flap on a randomised timer while isFiring is set. Update counts
 * flapCooldownTimer down. Once the timer drops below zero, Update starts the Flap coroutine. Flap
 * raises the Attack animator flag, fires half a second later and lowers the flag after another
 * half second. The static Fire method does the aiming and is also used by the mouth bursts.
 */
using UnityEngine;
using System.Collections;

//A flap on the king fish's body: while isFiring it flaps open on a cooldown and shoots a projectile at the player
public class CrystalKingFishFlap : MonoBehaviour {

	public bool isFiring = false;
	public GameObject projectile;
	public float projectileDamage = 3f;
	public float projectileSpeed = 10f;
	public float shotSpread = 0.1f;
	public float flapCooldownTimer = 4f;
	private float originalFlapCooldownTimer;
	public Animator animator;
	private Transform player;

	void Start () {
		player = GameObject.Find("Player").transform;
		originalFlapCooldownTimer = flapCooldownTimer;
		// The first wait is 0.5 to 1.5 times the set value, so 4 gives 2 to 6 seconds and the
		// flaps need not fire together; later waits are 0.8 to 1.2 times, which is 3.2 to 4.8
		// seconds.
		flapCooldownTimer = flapCooldownTimer * Random.Range(0.5f, 1.5f);
	}

	void Update () {
		if (isFiring) {
			if (flapCooldownTimer >= 0)
				flapCooldownTimer -= Time.deltaTime * 1;
			else {
				StartCoroutine("Flap");
				flapCooldownTimer = originalFlapCooldownTimer * Random.Range(0.8f, 1.2f);
			}
		}
	}

	IEnumerator Flap () {
		if (animator != null) {
			animator.SetBool("Attack", true);
		}
		yield return new WaitForSeconds(0.5f);
		if (projectile != null) {
			Fire(projectile, transform.position, player.position, shotSpread, projectileSpeed, projectileDamage);
		}
		yield return new WaitForSeconds(0.5f);
		if (animator != null) {
			animator.SetBool("Attack", false);
		}
	}

	//aims a projectile at the target with a little spread, as the fish's SingleFire does
	public static void Fire (GameObject projectile, Vector3 from, Vector3 target, float shotSpread, float speed, float damage) {
		Vector2 shootDir = Mathg.RotateVector(target - from, (-1f + Random.value * 2f) * shotSpread);
		GameObject probe = Instantiate(projectile, from, Quaternion.identity) as GameObject;
		Vector3 shootEuler = probe.transform.eulerAngles;
		// Subtracting 90 degrees turns the projectile's up axis toward shootDir.
		shootEuler.z = Mathf.Atan2(shootDir.y, shootDir.x) * Mathf.Rad2Deg - 90;
		probe.transform.eulerAngles = shootEuler;
		BaseProjectile baseProjectile = probe.GetComponent<BaseProjectile>();
		baseProjectile.speed = speed;
		baseProjectile.direction = shootDir.normalized;
		baseProjectile.damage = damage;
	}
}
