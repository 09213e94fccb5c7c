/*
 * Fires bursts of aimed shots from a mouth on a timer while isFiring is set, and uses
 * CrystalKingFishFlap.Fire to aim them.
 */
using UnityEngine;
using System.Collections;

//One of the king fish's mouths: while isFiring it spits bursts of projectiles at the player
public class CrystalKingFishMouthProjectiles : MonoBehaviour {

	public bool isFiring = false;
	public GameObject projectile;
	public Transform projectileSpawnLocation;
	public int numberOfProjectiles = 5;
	public float projectileDamage = 3f;
	public float projectileSpeed = 12f;
	public float shotSpread = 0.3f;
	public float burstCooldown = 0.1f;
	public float projectileCooldown = 2f;
	private float projectileCooldownTemp;
	private Transform player;

	void Start () {
		player = GameObject.Find("Player").transform;
		if (projectileSpawnLocation == null) {
			projectileSpawnLocation = transform;
		}
		// The first burst waits the plain projectileCooldown; each later wait is 0.8 to 1.2 times
		// it, which is 1.6 to 2.4 seconds at the default of 2.
		projectileCooldownTemp = projectileCooldown;
	}

	void Update () {
		if (isFiring) {
			if (projectileCooldown >= 0)
				projectileCooldown -= Time.deltaTime * 1;
			else {
				StartCoroutine("BurstFire");
				projectileCooldown = projectileCooldownTemp * Random.Range(0.8f, 1.2f);
			}
		}
	}

	IEnumerator BurstFire () {
		// A burst stops early if isFiring goes false or the projectile is cleared; by default it
		// fires five shots 0.1 seconds apart.
		for (int i = 0; i < numberOfProjectiles && isFiring && projectile != null; i++) {
			CrystalKingFishFlap.Fire(projectile, projectileSpawnLocation.position, player.position, shotSpread, projectileSpeed, projectileDamage);
			yield return new WaitForSeconds(burstCooldown);
		}
	}
}
