/*
 * Consumable that halves game speed through Time.timeScale for a consumableDuration of five
 * seconds and restores normal speed when its effects end.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManisWatch : BaseConsumable {

	public override void Init() {
		base.Init();
		quality = "Epic";
		consumableType = ConsumableType.ManisWatch;
		player = GameObject.Find("Player");
		spearManager = player.GetComponent<SpearManager>();
	}

	public override void OnUse() {
		base.OnUse();
		Time.timeScale = .5f;
		consumableDuration = 5f;
	}

	public override void UpdateConsumable() {
		base.UpdateConsumable();
		// If the time scale was changed elsewhere while the effect still runs and the inventory is
		// closed, this puts it back to half speed.
		if (consumableDuration > 0 && !inventory.inventoryIsOpen && Time.timeScale != .5f) {
			Time.timeScale = .5f;
		}
	}

	public override void EndConsumableEffects() {
		base.EndConsumableEffects();
		Time.timeScale = 1f;
	}
}
