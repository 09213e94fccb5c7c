/*
 * Pickup that raises maximum health by 10 without changing current health.
 */
using UnityEngine;

public class IncreaseMaxHealth1 : BasePickup {
	public float increasedHealth = 10f;

	public override void Init() {
		base.Init();
	}

	public override void OnPickup() {
		base.OnPickup();
		playerController.maxHealth += increasedHealth;
	}
}
