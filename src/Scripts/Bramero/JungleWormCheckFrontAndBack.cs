/*
 * Relays a front or back trigger to the linked worm: entering sets that side's flag and clears the
 * other, leaving clears both. Update keeps switching the trigger on and off.
 */
using UnityEngine;

public class JungleWormCheckFrontAndBack : MonoBehaviour {

	public JungleWormSmall jungleWormSmall;
	public bool isFrontCollider;

	float cooldownTimer;
	BoxCollider2D boxCollider2D;

	void Start () {
		boxCollider2D = GetComponent<BoxCollider2D>();
	}

	void OnTriggerEnter2D (Collider2D other) {
		if (other.gameObject.HasTag("Player")) {
			if (isFrontCollider) {
				jungleWormSmall.playerIsInBack = false;
				jungleWormSmall.playerIsInFront = true;
			} else {
				jungleWormSmall.playerIsInBack = true;
				jungleWormSmall.playerIsInFront = false;
			}
		} 
	}

	void OnTriggerExit2D (Collider2D other) {
		if (other.gameObject.HasTag("Player")) {
			if (isFrontCollider) {
				jungleWormSmall.playerIsInFront = false;
				jungleWormSmall.playerIsInBack = false;
			} else {
				jungleWormSmall.playerIsInBack = false;
				jungleWormSmall.playerIsInFront = false;
			}
		} 
	}

	/// <summary>
	/// cooldownTimer starts at 0, so the collider switches off within the first frames, then
	/// toggles every half second; re-enabling lets Unity report a player still inside through
	/// OnTriggerEnter2D again.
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
