/*
 * Pickup that raises maximum health by 30 without changing current health.
 */
using UnityEngine;

public class IncreaseMaxHealth3 : BasePickup {
	public float increasedHealth = 30f;

	public override void Init() {
		base.Init();
	}

	public override void OnPickup() {
		base.OnPickup();
		playerController.maxHealth += increasedHealth;
	}
}
