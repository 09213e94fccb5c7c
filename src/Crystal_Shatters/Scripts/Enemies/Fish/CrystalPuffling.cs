/*
 * Puffer fish that inflates when the player comes close. After the base AI update, PufferAI counts
 * down `lastPuffTimer` and, once attacks are allowed and the player is within `distanceToAttack`,
 * starts the Puff coroutine. Puff slows movement, plays the attack animation, opens a damage
 * window used by the trigger handler, drops any harpoon stuck in it, then restores the saved
 * movement values. The trigger handler also records a hitting harpoon and reveals the minimap icon
 * on a sonar sweep.
 */
using UnityEngine;
using System.Collections;

public class CrystalPuffling : BasePathFindingAI 
{
	[Header ("Puffling Variables")]
	public float distanceToAttack = 3f;
	public float puffAttackTimer = 8f;
	public float puffAnimTime = 0.75f;
	public float chargeTime = 0.5f;
	public float attackCooldown = 1.5f;
    public float puffKnockBack = 1000f;
    public float puffColliderRadius = 2f;
	private float lastPuffTimer;
	private float attackPatternTimer;
	private bool canAttack = true;
	private bool canDamagePlayer;
	private CircleCollider2D puffDamageCollider;
    public float puffRunTimer = 3f;
    private GameObject harpoon;
    private string[] sfx = new string[] {"VO/Enemies/CrystalBiome/Puffling/Puffling_death", "VO/Enemies/CrystalBiome/Puffling/Puffling_expand"};

	public override void Init()
	{
		base.Init();
		lastPuffTimer = puffAttackTimer;
		puffDamageCollider = GetComponent<CircleCollider2D>();
        // The starting scale is 30% of the placed scale, and the end scale is that times
        // `endScalePerc`.
        startScale = new Vector3(transform.localScale.x * 0.3f, transform.localScale.y * 0.3f, 1f);
		endScale = startScale * endScalePerc;
		AudioManager.Generate(gameObject, sfx, true);
	}
	
	public override void UpdateAI()
	{
		base.UpdateAI();
		PufferAI();	
	}

	private void PufferAI()
	{
		// `canAttack` starts true, so the first puff fires as soon as the player is in range;
		// later puffs wait `puffAttackTimer` seconds from the start of the previous one.
		if(lastPuffTimer >= 0)
		{
			lastPuffTimer -= Time.deltaTime;
		}
		else
		{
			canAttack = true;
		}

		if(Vector2.Distance(transform.position, player.transform.position) < distanceToAttack && canAttack)
		{
			StartCoroutine("Puff");
			lastPuffTimer = puffAttackTimer;
			canAttack = false;
		}
	}

	/// <summary>
	/// With defaults the puff lasts 0.2 + (0.5 - 0.2) + 1.5 + 1 = 3 s, within the 8 s puff
	/// interval.
	/// </summary>
	IEnumerator Puff()
	{
		AudioManager.Play(gameObject, "VO/Enemies/CrystalBiome/Puffling/Puffling_expand");
		decelerationRate = 25f;
		slowingDistance = 100f;
		waitVariationForUpdateTimer = 10f;
		animator.SetBool("isAttacking", true);
		canDamagePlayer = true;
		yield return new WaitForSeconds(0.2f);

		yield return new WaitForSeconds(chargeTime - 0.2f);
		// Zero speed freezes the inflated pose for `attackCooldown` seconds.
		animator.speed = 0f;
		yield return new WaitForSeconds(attackCooldown);
        // The harpoon was stored by the trigger handler; the spear manager is asked to drop it
        // once the hold ends.
        if(harpoon != null)
        {
            harpoon.gameObject.GetComponent<HarpoonProjectile>().spearManager.DropHarpoon();
        }
		animator.SetBool("isAttacking", false);
		animator.speed = 1f;
		yield return new WaitForSeconds(1f);
		puffDamageCollider.radius = 1f;
		canDamagePlayer = false;
		// Restores the base AI's saved deceleration and slowing distance that Puff overrode.
		decelerationRate = tempDecelerationRate;
		slowingDistance = tempSlowingDistance;
		waitVariationForUpdateTimer = 0f;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(MultiTagsHelperMethods.HasTag(other.gameObject, "Player") && canDamagePlayer)
		{
			// Contact only hurts during the puff window, for 0.8 to 1.2 times `fishDamage`
			// truncated, with knockback `puffKnockBack`.
			playerController.TakeDamage((int)(fishDamage * Random.Range(0.8f, 1.2f)));
			Vector3 pushDirection = other.transform.position - transform.position; 
            playerController.TakeKnockBack(pushDirection, puffKnockBack);
		}

        if(MultiTagsHelperMethods.HasTag(other.gameObject, "HarpoonProjectile"))
        {
            harpoon = other.gameObject;
        }

		if(MultiTagsHelperMethods.HasTag(other.gameObject, "SonarSweep"))
		{
			Color c = miniMapIcon.GetComponent<Renderer>().material.color;
			c.a = 1;
			breakMiniMapLoop = true;
			miniMapIcon.GetComponent<Renderer>().material.color = c;
			miniMapIcon.position = transform.position;
			miniMapIcon.rotation = transform.rotation;
			StartCoroutine("FadeMiniMapIcon");
		}
	}

	public override void DeathAnimation()
	{
		base.DeathAnimation();
		animator.enabled = false;
	}

	public override void OnDie()
	{
		// The animator is stopped before the base death logic runs.
		animator.enabled = false;
		base.OnDie();
		AudioManager.Play(gameObject, "VO/Enemies/CrystalBiome/Puffling/Puffling_death");
	}
}
