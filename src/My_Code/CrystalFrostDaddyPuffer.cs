/*
 * Drives a frost pufferfish enemy on top of the shared pathfinding AI. Each UpdateAI tick counts
 * down a puff cooldown, and when the player is within distanceToAttack the Puff coroutine runs a
 * timed sequence. It inflates, grows its trigger collider so that contact deals damage and
 * knockback, stops pathfinding and fires repeated frost-beam bursts from random puff positions
 * through PuffAround, then restores movement and shrinks back. usingPathfinding and
 * canDamagePlayer are shared between the coroutines and the trigger handler, and OnEnable resets
 * them with the other attack state so a re-enabled fish starts out swimming.
 */
using UnityEngine;
using System.Collections;

public class CrystalFrostDaddyPuffer : BasePathFindingAI {

	
	[Header("PuffDaddy Variables")]
	public float distanceToAttack = 3f;
	public float puffAttackTimer = 8f;
	public float puffAnimTime = 0.75f; 
	public float chargeTime = 0.5f;
	public float attackCooldown = 1.5f;
	public float puffKnockBack = 1000f;
	public float puffColliderRadius = 2f;
	bool canAttack = true;
	public float puffRunTimer = 3f;
	/// <summary>
	/// Seconds left before another puff may start; it restarts from puffAttackTimer on each puff
	/// and sets canAttack once it drops below zero.
	/// </summary>
	float lastPuffTimer;
	public float attackLength = 10f;
	float attackPatternTimer;
	bool canDamagePlayer;
	CircleCollider2D puffDamageCollider;

	//PufferPositions
	public Transform[] puffPositions;

	public GameObject puffParticleEffect;
	GameObject puffAround;
	GameObject harpoon;

    /// <summary>
    /// Registered with AudioManager in Init; each later Play call passes one of these exact
    /// strings.
    /// </summary>
    string[] sfx = new string[]{
        "VO/Enemies/CrystalBiome/FrostPuffer/FrostPuffer_death",
		"VO/Enemies/CrystalBiome/FrostPuffer/FrostPuffer_frostRelease",
		"VO/Enemies/CrystalBiome/FrostPuffer/FrostPuffer_expand",
    };

	Animator frostBody;

	public override void Init()
	{
		base.Init();
		// Keeps a second reference to the animator so OnEnable can reassign it.
		frostBody = animator;
		lastPuffTimer = puffAttackTimer;
		puffDamageCollider = GetComponent<CircleCollider2D>();
        AudioManager.Generate(this.gameObject, sfx, true);
	}

	public override void UpdateAI ()
	{
		base.UpdateAI ();
		PufferAI ();
	}

	void PufferAI(){
		
		// With puffAttackTimer 8, canAttack returns about 8 seconds after a puff starts and stays
		// true until the next puff clears it.
		if (lastPuffTimer >= 0f) {
			lastPuffTimer -= Time.deltaTime;
		} 
		else if (lastPuffTimer < 0f) {
			canAttack = true;
		}

		// A full Puff lasts 0.2 + 1 + 0.25 + attackLength + 0.75 seconds, 12.2 with attackLength
		// 10, which is longer than the 8 second timer; the !canDamagePlayer test keeps a second
		// puff from starting until the first clears that flag at its end.
		if (Vector2.Distance (transform.position, player.transform.position) < distanceToAttack && canAttack && !canDamagePlayer) {
			StartCoroutine("Puff");
			lastPuffTimer = puffAttackTimer;
			canAttack = false;
		}


	}

	IEnumerator Puff(){
		// High deceleration and slowing distance make the fish brake while it inflates; both are
		// put back from the temp copies at the end.
		decelerationRate = 25f;
		slowingDistance = 100f;

		AudioManager.Play (this.gameObject, "VO/Enemies/CrystalBiome/FrostPuffer/FrostPuffer_expand");

		waitVariationForUpdateTimer = 50f;
		animator.SetBool ("isSwimming", false);
		animator.SetBool ("isPuffing", true);

		yield return new WaitForSeconds (0.20f);
		// Damage is enabled right after growth begins, so the first contacts can happen while the
		// radius is still small.
		StartCoroutine("GrowCollider");


		canDamagePlayer = true;

		yield return new WaitForSeconds (1f);

		decelerationRate = 0f;
		slowingDistance = 0;
		animator.SetBool ("isPuffing", false);
		animator.SetBool ("isAttacking", true);
		animator.CrossFade ("FrostPufferAttack", 0f);
		animator.speed = 1f;

		// PuffAround keeps restarting itself while this is false; setting it back to true after
		// attackLength ends that loop.
		usingPathfinding = false;

		yield return new WaitForSeconds (0.25f);
		StartCoroutine("PuffAround");
		// Each PuffAround burst lasts attackLength / 5, so with attackLength 10 about five 2
		// second bursts fit in this wait.
		yield return new WaitForSeconds(attackLength);
        TurnOffFrostConeParticles();

        usingPathfinding = true;

        // harpoon is set by the trigger handler when a harpoon touches the fish; here the harpoon
        // is dropped once the attack ends.
        if (harpoon != null) harpoon.gameObject.GetComponent<HarpoonProjectile>().spearManager.DropHarpoon();

        animator.SetBool ("isAttacking", false);
		animator.SetBool ("isSwimming", true);

		yield return new WaitForSeconds (0.75f);

		animator.CrossFade ("FrostPufferSwim", 0f);
		// Back to the same 0.5 radius that OnEnable uses, so the next GrowCollider starts from
		// that size.
		puffDamageCollider.radius = 0.50f;
		canDamagePlayer = false;

		decelerationRate = tempDecelerationRate;
		slowingDistance = tempSlowingDistance;

		waitVariationForUpdateTimer = attackCooldown + 1f;
	}

	IEnumerator PuffAround(){
		beamObject.GetComponent<PolygonCollider2D>().enabled = true;
		isFiringProjectiles = true;
		isBeamFiring = true;
        TurnOffFrostConeParticles();

		// The int overload of Random.Range excludes its upper bound, so the index stays in range;
		// puffPositions needs at least one entry.
		int randomPuffDirection = Random.Range(0,puffPositions.Length);
		// moveDir points from the chosen puff position through the fish's centre.
		moveDir = (transform.position - puffPositions [randomPuffDirection].transform.position).normalized;
		puffAround = Instantiate (puffParticleEffect, puffPositions [randomPuffDirection].transform.position, puffPositions[randomPuffDirection].transform.rotation) as GameObject;
		// The same -90 degree Z turn is given to the beam below, which keeps the effect and the
		// beam aligned.
		puffAround.transform.localEulerAngles = new Vector3(puffAround.transform.localEulerAngles.x, puffAround.transform.localEulerAngles.y, puffAround.transform.localEulerAngles.z - 90f);
		puffAround.transform.parent = puffPositions[randomPuffDirection].transform;
		beamObject.transform.localPosition = puffPositions [randomPuffDirection].localPosition;
		beamObject.transform.localRotation = puffPositions [randomPuffDirection].localRotation;
		beamObject.transform.eulerAngles = new Vector3(beamObject.transform.eulerAngles.x, beamObject.transform.eulerAngles.y, beamObject.transform.eulerAngles.z  - 90f);


		nonPathfindingAcceleration = 16f;
		nonPathfindingMaxSpeed = 12f;
        AudioManager.Play(this.gameObject, "VO/Enemies/CrystalBiome/FrostPuffer/FrostPuffer_frostRelease");


        yield return new WaitForSeconds (attackLength / 5);
		beamObject.GetComponent<PolygonCollider2D>().enabled = false;
		holdBeamLength = 0;
		isFiringProjectiles = false;
		isBeamFiring = false;
        TurnOffFrostConeParticles();

        // While the attack phase is on, a fresh copy runs the next burst at another random
        // position.
        if (usingPathfinding == false) {
			StartCoroutine("PuffAround");
		} else 
		StopCoroutine("PuffAround");
		
	}


	/// <summary>
	/// Adds 0.25 every 0.1 s by restarting itself until the radius passes puffColliderRadius. From
	/// 0.5 with a limit of 2, the radius 2.0 still passes the &lt;= test, so it takes seven steps,
	/// about 0.7 s, and ends at 2.25.
	/// </summary>
	IEnumerator GrowCollider(){
		if (puffDamageCollider.radius <= puffColliderRadius)
			puffDamageCollider.radius = puffDamageCollider.radius + 0.25f;

		yield return new WaitForSeconds(0.1f);

		if (puffDamageCollider.radius <= puffColliderRadius) {
			StartCoroutine ("GrowCollider");
		} else
			StopCoroutine("GrowCollider");
	}

	void OnTriggerEnter2D (Collider2D other){
		if (other.gameObject.HasTag ("Player") && canDamagePlayer) {
			// Damage is fishDamage scaled by a random 0.8 to 1.2 and truncated, so fishDamage 10
			// gives 8 to 12.
			playerController.TakeDamage ((int)(fishDamage * Random.Range (0.8f, 1.2f)));
			// Knockback pushes along the line from the fish's centre to the player.
			var playerVec = other.transform.position - transform.position;
			playerController.TakeKnockBack (playerVec, puffKnockBack);

	
		}

		if (other.gameObject.HasTag ("HarpoonProjectile")) {
			harpoon = other.gameObject;
		}

		// A sonar hit makes the minimap icon fully opaque at the fish's current place and
		// rotation, then FadeMiniMapIcon is started.
		if (other.gameObject.HasTag ("SonarSweep")) {
			Color color = miniMapIcon.GetComponent<Renderer> ().material.color;
			color.a = 1;
			breakMiniMapLoop = true;
			miniMapIcon.GetComponent<Renderer> ().material.color = color;


			miniMapIcon.transform.position = transform.position;
			miniMapIcon.transform.rotation = transform.rotation;
			StartCoroutine ("FadeMiniMapIcon");
		}


	}

    void TurnOffFrostConeParticles()
    {
        // Unity's bool test on a destroyed object is false, so this does nothing once the effect
        // has been removed.
        if (puffAround)
        {
            ParticleSystem[] puffParticleSystems = puffAround.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < puffParticleSystems.Length; i++)
            {
                puffParticleSystems[i].enableEmission = false;
            }
            // The 3 second delay lets particles already emitted play out before the effect is
            // removed.
            Destroy(puffAround, 3);
        }
    }

	public override void OnDie ()
	{


        animator.enabled = false;
        base.OnDie();
        AudioManager.Play (this.gameObject, "VO/Enemies/CrystalBiome/FrostPuffer/FrostPuffer_death");
    }

    void OnEnable()
    {
		// frostBody is only set in Init, so before Init has run the current animator is kept.
		if (frostBody != null) {
			animator = null;

		animator = frostBody;
		}
        beamObject.GetComponent<PolygonCollider2D>().enabled = false;
        holdBeamLength = 0;
        isFiringProjectiles = false;
        isBeamFiring = false;
        PolyNavAgent.allAgents.Add(this);
        // Turning the animator off and on again resets its state before the swim state is forced
        // below.
        animator.enabled = false;
        animator.enabled = true;
        TurnOffFrostConeParticles();
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        // Stops Puff, PuffAround and GrowCollider mid-sequence; the lines around this put back the
        // values those coroutines change.
        StopAllCoroutines();
        animator.SetBool("isAttacking", false);
        animator.SetBool("isSwimming", true);
        animator.CrossFade("FrostPufferSwim", 0f);

        usingPathfinding = true;
		// Fetched here as well, in case Init has not yet set it.
		if (puffDamageCollider == null) {
			puffDamageCollider = GetComponent<CircleCollider2D>();
				}
        puffDamageCollider.radius = 0.50f;
        canDamagePlayer = false;

        decelerationRate = tempDecelerationRate;
        slowingDistance = tempSlowingDistance;

		var spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            // Resets every child sprite to opaque white.
            spriteRenderers[i].color = new Color(1, 1, 1, 1);
        }
    }


}
