using UnityEngine;

//Earth totem thrown out by an earth enchanted elite: rolls along its direction until it stops, hurts and knocks back the player it hits
public class EarthEnchantedBehavior : MonoBehaviour {
	public Vector3 direction;
	private float speed;
	private float deathTimer;
	private float damage = 10f;
	private float knockBack = 400f;
	private PlayerController playerController;

	void Start () {
		speed = 6f;
		deathTimer = 0;
		playerController = GameObject.Find("Player").GetComponent<PlayerController>();
	}

	void Update () {
		deathTimer += Time.deltaTime;
		transform.position += direction * speed * Time.deltaTime;
		speed = Mathf.MoveTowards(speed, 0, 3f * Time.deltaTime);

		if (deathTimer > 6) {
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter2D (Collider2D other) {
		if (MultiTagsHelperMethods.HasTag(other.gameObject, "Player") && playerController.recieveDamageTimer <= 0) {
			playerController.TakeDamage(damage);
			playerController.TakeKnockBack(other.transform.position - transform.position, knockBack);
		}
	}
}
