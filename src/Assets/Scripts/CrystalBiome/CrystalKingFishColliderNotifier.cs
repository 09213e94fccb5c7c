using UnityEngine;

//A trigger on the king fish's left side, right side, rear or one of its mouths: tells the fish when the player is in it
public class CrystalKingFishColliderNotifier : MonoBehaviour {

	public CrystalKingFish kingFish;
	public bool isLeftSideCollider;
	public bool isRightSideCollider;
	public bool isBackCollider;
	public bool isLeftMouthCollider;
	public bool isRightMouthCollider;

	void OnTriggerEnter2D (Collider2D other) {
		if (MultiTagsHelperMethods.HasTag(other.gameObject, "Player")) {
			SetPlayerIsIn(true);
			kingFish.attackPatternSwitch = true;
		}
	}

	void OnTriggerExit2D (Collider2D other) {
		if (MultiTagsHelperMethods.HasTag(other.gameObject, "Player")) {
			SetPlayerIsIn(false);
		}
	}

	void SetPlayerIsIn (bool value) {
		if (isLeftSideCollider)
			kingFish.playerIsOnLeftSide = value;
		if (isRightSideCollider)
			kingFish.playerIsOnRightSide = value;
		if (isBackCollider)
			kingFish.playerIsInBack = value;
		if (isLeftMouthCollider)
			kingFish.playerIsInLeftMouth = value;
		if (isRightMouthCollider)
			kingFish.playerIsInRightMouth = value;
	}
}
