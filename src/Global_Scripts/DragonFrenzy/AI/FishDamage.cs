using UnityEngine;

//A spot on a fish that hurts the player on contact (horns, spikes, bodies); the fish's BasePathFindingAI sets its damage and knockback
public class FishDamage : MonoBehaviour {
	public float damage;
	public float playerKnockback = 300f;
	[HideInInspector]
	public BasePathFindingAI baseAI;
	private PlayerController playerController;

	//the subclasses have their own Start and Update, so the hit is handled in the contact messages only
	void OnTriggerEnter2D (Collider2D other) {
		HitPlayer(other.gameObject);
	}

	void OnCollisionEnter2D (Collision2D other) {
		HitPlayer(other.gameObject);
	}

	//hurts the player and knocks the ship away from this spot, as the fish bodies do
	void HitPlayer (GameObject other) {
		if (!MultiTagsHelperMethods.HasTag(other, "Player")) {
			return;
		}
		//a dead fish doesn't hurt
		if (baseAI != null && baseAI.isDead) {
			return;
		}
		if (playerController == null) {
			playerController = GameObject.Find("Player").GetComponent<PlayerController>();
		}
		playerController.TakeDamage((int)(damage * Random.Range(0.8f, 1.2f)));
		Vector3 direction = other.transform.position - transform.position;
		playerController.TakeKnockBack(direction, playerKnockback);
	}
}
