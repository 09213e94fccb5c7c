/*
 * Each frame runs the base pathfinding update and then PufferAI, which starts the Spikes coroutine
 * when the player is within distanceToAttack and the puff cooldown allows. Spikes swaps in attack
 * movement values, waits for the Puff animation state, grows the damage trigger through
 * GrowCollider, spawns a slow ring of spikes, freezes the animation, launches the spikes and
 * restores the movement values after its waits.
 */
using UnityEngine;
using System.Collections;

public class CrystalPuffer : BasePathFindingAI {
	[Header("Puffer Variables")]
	public float distanceToAttack;
	public float puffAttackTimer;
	public float puffAnimTime;
	public float numSpikes;
	public float chargeTime;
	public float spikeRadius;
	public float attackCooldown;
	public float puffKnockBack;
	public float puffColliderRadius;
	public GameObject spikes;
	
	/// <summary>
	/// Starts true, so the first puff can fire as soon as the player is in range; later puffs wait
	/// for lastPuffTimer to drop below zero.
	/// </summary>
	private bool canAttack = true;
	private float lastPuffTimer;
	public float puffRunTimer = 3f;
	private float attackPatternTimer;
	/// <summary>
	/// Set by Spikes while the puff is out; OnTriggerEnter2D deals contact damage only while it is
	/// true.
	/// </summary>
	private bool canDamagePlayer = false;
	private CircleCollider2D puffDamageCollider;
	private GameObject harpoon;

	private string[] sfx = new string[] {"VO/Enemies/CrystalBiome/Puffer/Puffer_death",
									"VO/Enemies/CrystalBiome/Puffer/Puffer_expand"};
	
	public override void Init () {
		base.Init();
		lastPuffTimer = puffAttackTimer;
		puffDamageCollider = GetComponent<CircleCollider2D>();
		AudioManager.Generate(gameObject, sfx, true);
	}
	
	
	public override void UpdateAI () {
		//Wandering logic
		base.UpdateAI();
	
		//Puffer specific logic
		PufferAI();
	}
	
	
	/// <summary>
	/// With puffAttackTimer 4, a puff resets lastPuffTimer to 4 and canAttack only returns on the
	/// frame after it goes negative, about 4 s later.
	/// </summary>
	private void PufferAI () {
		if (lastPuffTimer >= 0) {
			lastPuffTimer -= Time.deltaTime;
		} else {
			canAttack = true;
		}
		if (Vector2.Distance(transform.position, player.transform.position) < distanceToAttack && canAttack == true) {
			StartCoroutine("Spikes");
			lastPuffTimer = puffAttackTimer;
			canAttack = false;
		}
	}
	
	private IEnumerator Spikes () {
		// These values stay overridden for the whole attack and are restored from the temp fields
		// at the end of this coroutine, so any new override needs a matching restore.
		decelerationRate = 25;
		slowingDistance = 100;
		AudioManager.Play(gameObject, "VO/Enemies/CrystalBiome/Puffer/Puffer_expand");
		animator.SetBool("isAttacking", true);
		waitVariationForUpdateTimer = 10.0f;
		while (!animator.GetCurrentAnimatorStateInfo(0).IsName("Puff")) {
			yield return null;
		}
		float step = 2 * Mathf.PI / numSpikes;
		float theta = 0;
		// The cast truncates numSpikes; slots stay null if spawning never happens, which the null
		// checks below allow for.
		GameObject[] spawnedSpikes = new GameObject[(int)numSpikes];
		StartCoroutine("GrowCollider");
		canDamagePlayer = true;
		bool hasPuffedColliders = false;
		while (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < puffAnimTime) {
			yield return null;
			// Spawning runs once, on the first frame whose normalized time is under
			// puffAnimTime/1.3 (0.9 gives about 0.69); if the animation is already past that, no
			// spikes spawn.
			if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < puffAnimTime / 1.3f && !hasPuffedColliders) {
				hasPuffedColliders = true;
				for (int i = 0; i < numSpikes; i++) {
					circlePoint.x = Mathf.Cos(theta);
					circlePoint.y = Mathf.Sin(theta);
					spawnedSpikes[i] = Instantiate(spikes, transform.position + circlePoint * spikeRadius, Quaternion.identity) as GameObject;
					spawnedSpikes[i].GetComponent<BaseProjectile>().direction = Mathg.GetHeading(theta - Mathf.PI / 2);
					// Parented and at a fifth of their speed, the spikes drift out slowly with the
					// puffer while it swells.
					spawnedSpikes[i].GetComponent<BaseProjectile>().speed /= 5;
					theta += step;
					spawnedSpikes[i].transform.SetParent(transform);
				}
				yield return null; // wait for once frame there for projectiles to setup.
			}
		}
		animator.speed = 0;
		for (int i = 0; i < numSpikes; i++) {
			if (spawnedSpikes[i] != null) {
				spawnedSpikes[i].GetComponent<BaseProjectile>().speed = 0;
			}
		}
		// Angles restart from zero and theta advances even for missing spikes, so each index gets
		// the direction it spawned with.
		step = 2 * Mathf.PI / numSpikes;
		theta = 0;
		for (int i = 0; i < numSpikes; i++) {
			if (spawnedSpikes[i] != null) {
				spawnedSpikes[i].GetComponent<BaseProjectile>().speed = projectileSpeed;
				spawnedSpikes[i].transform.SetParent(null);
				spawnedSpikes[i].GetComponent<BaseProjectile>().direction = Mathg.GetHeading(theta - Mathf.PI / 2);
			}
			theta += step;
		}
		yield return new WaitForSeconds(attackCooldown);
		if (harpoon != null) {
			harpoon.gameObject.GetComponent<HarpoonProjectile>().spearManager.DropHarpoon();
		}
		animator.SetBool("isAttacking", false);
		animator.speed = 1;
		yield return new WaitForSeconds(.5f);
		puffDamageCollider.radius = .5f;
		canDamagePlayer = false;
		decelerationRate = tempDecelerationRate;
		slowingDistance = tempSlowingDistance;
		waitVariationForUpdateTimer = 0.0f;
	}
	
	/// <summary>
	/// From radius 0.5 with puffColliderRadius 1.5, five 0.25 steps 0.1 s apart leave it at 1.75,
	/// where the check fails and growth stops.
	/// </summary>
	private IEnumerator GrowCollider () {
		if (puffDamageCollider.radius <= puffColliderRadius) {
			puffDamageCollider.radius += 0.25f;
		}
		yield return new WaitForSeconds(0.1f);
		if (puffDamageCollider.radius <= puffColliderRadius) {
			StartCoroutine("GrowCollider");
		} else {
			StopCoroutine("GrowCollider");
		}
	}
		
	void OnTriggerEnter2D (Collider2D other) {
        if (other.gameObject.HasTag("Player") && canDamagePlayer) { // if spikes are reaching out
            // With fishDamage 10, the scaled damage truncates to a value from 8 to 12.
            playerController.TakeDamage((int)(fishDamage * Random.Range(0.8f, 1.2f)));
            Vector3 pushDirection = other.transform.position - transform.position;
            playerController.TakeKnockBack(pushDirection, puffKnockBack);
        }
        // The stored harpoon is the one Spikes makes drop after its cooldown.
        if (other.gameObject.HasTag("HarpoonProjectile")) {
        	harpoon = other.gameObject;
        }
        if (other.gameObject.HasTag("SonarSweep")) {
			Color c = miniMapIcon.GetComponent<Renderer>().material.color;
			c.a = 1.0f;
			breakMiniMapLoop = true;
			miniMapIcon.GetComponent<Renderer>().material.color = c;
			miniMapIcon.position = transform.position;
			miniMapIcon.rotation = transform.rotation;
			StartCoroutine("FadeMiniMapIcon");
		}
    }

	public override void OnDie () {
		animator.enabled = false;
		base.OnDie();
		AudioManager.Play(gameObject, "VO/Enemies/CrystalBiome/Puffer/Puffer_death");
	}
}
