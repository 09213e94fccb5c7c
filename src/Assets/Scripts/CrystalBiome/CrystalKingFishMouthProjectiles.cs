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
		for (int i = 0; i < numberOfProjectiles && isFiring && projectile != null; i++) {
			Vector2 shootDir = player.position - projectileSpawnLocation.position;
			float angle = (-1f + Random.value * 2f) * shotSpread;
			shootDir = new Vector2(shootDir.x * Mathf.Cos(angle) - shootDir.y * Mathf.Sin(angle), shootDir.x * Mathf.Sin(angle) + shootDir.y * Mathf.Cos(angle));
			GameObject probe = Instantiate(projectile, projectileSpawnLocation.position, Quaternion.identity) as GameObject;
			Vector3 shootEuler = probe.transform.eulerAngles;
			shootEuler.z = Mathf.Atan2(shootDir.y, shootDir.x) * Mathf.Rad2Deg - 90;
			probe.transform.eulerAngles = shootEuler;
			BaseProjectile baseProjectile = probe.GetComponent<BaseProjectile>();
			baseProjectile.speed = projectileSpeed;
			baseProjectile.direction = shootDir.normalized;
			baseProjectile.damage = projectileDamage;
			yield return new WaitForSeconds(burstCooldown);
		}
	}
}
