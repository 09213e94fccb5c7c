using UnityEngine;

//A spawn zone's minimap icon; playerContact is on while the player is inside the zone (no enemy waves spawn then)
public class ClampMiniMap : MonoBehaviour {
	[HideInInspector]
	public bool playerContact;

	void OnTriggerEnter2D (Collider2D other) {
		if (MultiTagsHelperMethods.HasTag(other.gameObject, "Player")) {
			playerContact = true;
		}
	}

	void OnTriggerExit2D (Collider2D other) {
		if (MultiTagsHelperMethods.HasTag(other.gameObject, "Player")) {
			playerContact = false;
		}
	}
}
