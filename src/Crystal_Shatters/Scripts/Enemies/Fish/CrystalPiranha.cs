/*
 * Pathfinding piranha. Init turns on pathfinding and, when `isAttacking` is already set, switches
 * to a fast chase that faces the player. Touching the player deals randomized damage with a
 * knockback of 300 and plays the bite sound. A sonar sweep reveals its minimap icon at full
 * opacity before fading it.
 */
using UnityEngine;

public class CrystalPiranha : BasePathFindingAI{

	private string[] sfx = new string[] {"VO/Enemies/CrystalBiome/PiranhaFish/Piranha_attack",
		"VO/Enemies/CrystalBiome/PiranhaFish/Piranha_death"};
	
	public override void Init()
	{
		base.Init();

		usingPathfinding = true;
		if(isAttacking)
		{
			animator.speed = 2.0f;
			isChasingAfterPlayer = true;
			isLookingAtPlayer = true;
		}
	   AudioManager.Generate(gameObject, sfx, true);
	}

	public override void UpdateAI()
	{
		base.UpdateAI();
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(MultiTagsHelperMethods.HasTag(other.gameObject, "Player"))
		{
			// Damage is scaled by 0.8 to 1.2 and truncated: a `fishDamage` of 10 gives 8 to 12.
			playerController.TakeDamage((int)(fishDamage * Random.Range(0.8f, 1.2f)));
			// Pushes the player directly away from the fish's centre.
			Vector3 pushDirection = other.transform.position - transform.position; 
			playerController.TakeKnockBack(pushDirection, 300f);
			AudioManager.Play(gameObject, "VO/Enemies/CrystalBiome/PiranhaFish/Piranha_attack");
		}

		if(MultiTagsHelperMethods.HasTag(other.gameObject, "SonarSweep"))
		{
			Color c = miniMapIcon.GetComponent<Renderer>().material.color;
			c.a = 1;
			// Set before the fade starts, presumably to end any fade already running.
			breakMiniMapLoop = true;
			miniMapIcon.GetComponent<Renderer>().material.color = c;
			miniMapIcon.position = transform.position;
			miniMapIcon.rotation = transform.rotation;
			StartCoroutine("FadeMiniMapIcon");
		}
	}

	public override void OnDie()
	{
		base.OnDie();
		AudioManager.Play(gameObject, "VO/Enemies/CrystalBiome/PiranhaFish/Piranha_death");
	}
}
