/*
 * Attack runs a state machine on attackSequence: 1 zig-zags between random points around the
 * target, 2 backs away until beyond maxZigZagDist, 3 is set while Spikes puffs. Spikes grows three
 * colliders, freezes the Puff animation, fires a ring of spikes, resets radii and speeds, and
 * re-arms canAttack after minPufferTime.
 */
using UnityEngine;
using System.Collections;

public class PufferAIOld : BigFishAI {
	
	bool inAttackSequence;
	int attackSequence = 0;
	float tempAccel;
	float tempMaxSpeed;
	
	public float minZigZagDist;
	public float maxZigZagDist;
	public float zigZagAccel;
	public float zigZagMaxSpeed;
	public float stopAccel;
	public float stopMaxSpeed;
	public float chargeTime;
	public float attackCooldown;
	public float minPufferTime;
	public float playerProxim;
	
	Vector3 seekPoint;
	bool canAttack;
	
	public GameObject spikes;
	public int numSpikes;
	public float spikeRadius;
	[Range(0, 1)]
	public float puffAnimTime;
	public float puffColliderRadius;
	float tempRadius;
	CircleCollider2D puffCollider;
	CircleCollider2D puffDamageCollider;
	CircleCollider2D puffRecieveDamageCollider;
	
	[SerializeField]
	private float pufferBlowDamage;
	PufferDamage pufferDamageComponent;
	
	GameObject[] spearsHit;
	
	public override void Init () {
		base.Init();
		inAttackSequence = false;
		attackSequence = 0;
		theta = Random.value * 2f * Mathf.PI;
		canAttack = true;
		tempAccel = accel;
		tempMaxSpeed = maxSpeed;
		puffCollider = GetComponent<CircleCollider2D>();
		puffDamageCollider = transform.Find("PufferDamageCollider").GetComponent<CircleCollider2D>();
		puffDamageCollider.enabled = false;
		pufferDamageComponent = transform.Find("PufferDamageCollider").GetComponent<PufferDamage>();
		pufferDamageComponent.damage = pufferBlowDamage;
		puffRecieveDamageCollider = transform.Find("PufferBody").GetComponent<CircleCollider2D>();
		// Spikes writes this radius back to all three colliders after each puff.
		tempRadius = puffCollider.radius;
	}
	
	public override void Attack () {
		if (!inAttackSequence) {
			inAttackSequence = true;
			attackSequence = 1;
			// The point sits at a random distance around where the target stands now; theta π/2
			// and distance 3 give a point 3 units straight above it, which does not follow the
			// target afterwards.
			circlePoint.x = Mathf.Cos(theta);
			circlePoint.y = Mathf.Sin(theta);
			seekPoint = target.transform.position + circlePoint * Random.Range(minZigZagDist, maxZigZagDist);
			accel = zigZagAccel;
			maxSpeed = zigZagMaxSpeed;
		}
		if (attackSequence == 1) {
			if (Vector3.Distance(transform.position, seekPoint) < proxim) {
				theta = Random.value * 2f * Mathf.PI;
				circlePoint.x = Mathf.Cos(theta);
				circlePoint.y = Mathf.Sin(theta);
				seekPoint = target.transform.position + circlePoint * Random.Range(minZigZagDist, maxZigZagDist);
			}
			moveDir = Seek(seekPoint);
			// Spikes sets attackSequence to 3 before its first yield, so the branch below is
			// skipped this frame; without canAttack the puffer retreats instead.
			if (Vector3.Distance(transform.position, target.transform.position) < playerProxim) {
				if (canAttack) {
					StartCoroutine("Spikes");
				} else {
					attackSequence = 2;
				}
			}
		}
		if (attackSequence == 2) {
			if (Vector3.Distance(transform.position, target.transform.position) > maxZigZagDist) {
				attackSequence = 1;
			}
			// The negated seek vector points away from the target; in state 3 no branch runs, so
			// moveDir keeps its last value.
			moveDir = -Seek(target.transform.position);
		}
		LookAtHeading();
	}
	
	IEnumerator Spikes () {
		StartCoroutine("GrowCollider");
		puffDamageCollider.enabled = true;
		attackSequence = 3;
		GetComponent<Rigidbody2D>().velocity = Vector2.ClampMagnitude(GetComponent<Rigidbody2D>().velocity, stopMaxSpeed);
		accel = stopAccel;
		maxSpeed = stopMaxSpeed;
		canAttack = false;
		anim.SetBool("isAttacking", true);
		while (!anim.GetCurrentAnimatorStateInfo(0).IsName("Puff")) {
			yield return null;
		}
		while (anim.GetCurrentAnimatorStateInfo(0).normalizedTime < puffAnimTime) {
			yield return null;
		}
		anim.speed = 0;
		
		yield return new WaitForSeconds(chargeTime);
		float step = 2 * Mathf.PI / numSpikes;
		// This local theta leaves the zig-zag field untouched; numSpikes 4 gives a step of π/2,
		// four spikes a quarter turn apart.
		float theta = 0;
		for (int i = 0; i < numSpikes; i++) {
			circlePoint.x = Mathf.Cos(theta);
			circlePoint.y = Mathf.Sin(theta);
			GameObject spike = Instantiate(spikes, transform.position + circlePoint * spikeRadius, Quaternion.identity) as GameObject;
			spike.GetComponent<BaseProjectile>().direction = Mathg.GetHeading(theta - Mathf.PI / 2);
			theta += step;
		}
		yield return new WaitForSeconds(attackCooldown);
		if (health <= 0) {
			StartCoroutine("KillAnimation");
		}
		anim.SetBool("isAttacking", false);
		puffDamageCollider.enabled = false;
		puffCollider.radius = tempRadius;
		puffRecieveDamageCollider.radius = tempRadius;
		puffDamageCollider.radius = tempRadius;
		anim.speed = 1;
		accel = zigZagAccel;
		maxSpeed = zigZagMaxSpeed;
		attackSequence = 1;
		yield return new WaitForSeconds(minPufferTime);
		canAttack = true;
	}
	
	/// <summary>
	/// Lowers anim.speed by 0.025 every 0.05 s, zeroing velocity each step; from speed 1 that is 40
	/// steps, about 2 s, before the BaseAI component is disabled.
	/// </summary>
	new IEnumerator KillAnimation() {
		if (anim.speed > 0) {
			anim.speed -= .025f;
			GetComponent<Rigidbody2D>().velocity = new Vector2(0,0);
		}
		yield return new WaitForSeconds(0.05f);
		if (anim.speed > 0) {
			StartCoroutine("KillAnimation");
		} else {
			StopCoroutine("KillAnimation");
			this.GetComponent<BaseAI>().enabled = false;
		}
	}
	
	/// <summary>
	/// Only the damage collider decides when growth stops; from 0.5 with puffColliderRadius 1.5,
	/// five steps leave it at 1.75.
	/// </summary>
	IEnumerator GrowCollider () {
		if (puffDamageCollider.radius <= puffColliderRadius) {
			puffDamageCollider.radius += 0.25f;
			puffRecieveDamageCollider.radius += 0.15f;
			puffCollider.radius += 0.2f;
		}
		yield return new WaitForSeconds(0.1f);
		if (puffDamageCollider.radius <= puffColliderRadius) {
			StartCoroutine("GrowCollider");
		} else {
			StopCoroutine("GrowCollider");
		}
	}

}
