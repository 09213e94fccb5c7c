/*
 * Relays a front or back trigger to jungleWormLarge: entering sets that side's flag and clears the
 * other, leaving clears both, while Update flips the collider periodically.
 */
using UnityEngine;

public class JungleWormCheckFrontAndBack3 : MonoBehaviour {

	public JungleWormLarge jungleWormLarge;
	public bool isFrontCollider;
	
	float cooldownTimer;
	BoxCollider2D boxCollider2D;
	
	void Start () {
		boxCollider2D = GetComponent<BoxCollider2D>();
	}

	void OnTriggerEnter2D (Collider2D other) {
		if (other.gameObject.HasTag("Player")) {
			if (isFrontCollider) {
				jungleWormLarge.playerIsInBack = false;
				jungleWormLarge.playerIsInFront = true;
			} else {
				jungleWormLarge.playerIsInBack = true;
				jungleWormLarge.playerIsInFront = false;
			}
		} 
	}

	void OnTriggerExit2D (Collider2D other) {
		if (other.gameObject.HasTag("Player")) {
			if (isFrontCollider) {
				jungleWormLarge.playerIsInFront = false;
				jungleWormLarge.playerIsInBack = false;
			} else {
				jungleWormLarge.playerIsInBack = false;
				jungleWormLarge.playerIsInFront = false;
			}
		} 
	}

	/// <summary>
	/// Starting from 0, the first toggle turns the collider off within the first frames; afterwards
	/// it flips every 0.5 s, and each re-enable can report the player's overlap again.
	/// </summary>
	void Update () {
		if (cooldownTimer >= 0) {
			cooldownTimer -= Time.deltaTime;
		} else {
			if (boxCollider2D.enabled) {
				boxCollider2D.enabled = false;
			} else {
				boxCollider2D.enabled = true;
			}
			cooldownTimer = 0.5f;
		}
	}
}
