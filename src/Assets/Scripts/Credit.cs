/*
 * Collectible that adds its value to the player's credits and destroys itself when an object
 * tagged Player touches its trigger.
 */
using UnityEngine;

public class Credit : MonoBehaviour {
	/// <summary>
	/// Static, so a single lookup of the Player object is shared by every credit.
	/// </summary>
	static PlayerController playerController;
	public float value;
	void Start() {
		if (!playerController) {
			playerController = GameObject.Find("Player").GetComponent<PlayerController>();
		}
	}

	// Update is called once per frame
	void Update() {
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (MultiTagsHelperMethods.HasTag(other.gameObject, "Player")) {
			playerController.credits += value;
			Destroy(gameObject);
		}
	}
}
