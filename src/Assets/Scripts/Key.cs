/*
 * Collectible that adds its value, 1 by default, to the player's keys and destroys itself when
 * touched by an object tagged Player.
 */
using UnityEngine;

public class Key : MonoBehaviour {
	/// <summary>
	/// Static, so the first key to start finds the Player and later keys reuse it.
	/// </summary>
	static PlayerController playerController;
	[HideInInspector]
	public int value = 1;
	private void Start() {
		if (!playerController) {
			playerController = GameObject.Find("Player").GetComponent<PlayerController>();
		}
	}

	private void Update() {
	}

	private void OnTriggerEnter2D(Collider2D other) {
		if (MultiTagsHelperMethods.HasTag(other.gameObject, "Player")) {
			playerController.keys += value;
			Destroy(gameObject);
		}
	}
}
