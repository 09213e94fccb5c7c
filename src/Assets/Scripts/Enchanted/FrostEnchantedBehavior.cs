using UnityEngine;

//Patch of frost left behind a frost enchanted elite: freezes the player that swims through it
public class FrostEnchantedBehavior : MonoBehaviour {
	public float lifeTime = 4f;
	private float deathTimer;
	private float freezeLength = 1.5f;
	private float amountSlowed = 0.5f;
	private float freezeDamage = 5f;

	void Start () {
		deathTimer = 0;
	}

	void Update () {
		deathTimer += Time.deltaTime;
		if (deathTimer > lifeTime) {
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter2D (Collider2D other) {
		if (MultiTagsHelperMethods.HasTag(other.gameObject, "Player") && other.GetComponent<PlayerController>() != null) {
			other.GetComponent<PlayerController>().startFreeze(freezeLength, amountSlowed, freezeDamage);
		}
	}
}
