/*
 * Uncommon consumable that instantly moves the player to the point under the mouse cursor, unless
 * the player is boosting.
 */
using UnityEngine;
using UnityEngine.UI;

public class Warp : BaseConsumable {

	public override void Init() {
		base.Init();
		quality = "Uncommon";
		consumableType = ConsumableType.Warp;
	}

	public override void OnUse() {
		base.OnUse();
		if (!playerController.isBoosting) {
			// Can't warp during boost: Was causing edges to break
			playerController.transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
		}
	}

	public override void UpdateConsumable() {
		base.UpdateConsumable();
	}

	public override void EndConsumableEffects() {
		Debug.Log("end");
		base.EndConsumableEffects();
	}
}
