/*
 * Pickup that raises maximum health by 20 without changing current health.
 */
using UnityEngine;

public class IncreaseMaxHealth2 : BasePickup {
	public float increasedHealth = 20f;

	public override void Init() {
		base.Init();
	}

	public override void OnPickup() {
		base.OnPickup();
		playerController.maxHealth += increasedHealth;
	}
}
