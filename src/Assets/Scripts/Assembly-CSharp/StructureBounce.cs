using UnityEngine;

//Sits on the collider child of a dropped item: bounces the item off the structures it runs into
public class StructureBounce : MonoBehaviour {
	private float bounciness = 0.6f;

	void OnCollisionEnter2D (Collision2D other) {
		if (transform.parent == null || !(other.gameObject.HasTag("Structure") || other.gameObject.HasTag("HardSurface"))) {
			return;
		}
		Rigidbody2D body = transform.parent.GetComponent<Rigidbody2D>();
		if (body == null) {
			return;
		}
		//reflects the velocity off the structure, away from it
		Vector2 normal = ((Vector2)(transform.position - other.transform.position)).normalized;
		Vector2 velocity = body.velocity;
		float towards = velocity.x * normal.x + velocity.y * normal.y;
		if (towards < 0) {
			body.velocity = (velocity - normal * 2 * towards) * bounciness;
		}
	}
}
