/*
 * Legendary consumable that, on use, spawns the MjolnirEffect prefab at the main camera's
 * position, hands its damage to the spawned MjolnirBehavior and enables the prefab's box collider
 * so fish inside it are struck.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mjolnir : BaseConsumable {
	[HideInInspector]
	public GameObject mjolnirEffect;
	GameObject mjolnirTrigger;
	Collider2D MjolnirRange;
	MjolnirBehavior mjolnirBehavior;
	public float mjolnirDamage = 50f;

	bool firstTrigger = true;

	public override void Init() {
		base.Init();
		quality = "Legendary";
		consumableType = ConsumableType.Mjolnir;
	}

	public override void OnUse() {
		base.OnUse();

		// Sets mjolnir particle effect on screen
		mjolnirEffect = Resources.Load("MjolnirEffect") as GameObject;
		// The prefab is loaded from Resources on every use, and the camera is looked up through
		// MultiTags rather than Camera.main.
		mjolnirTrigger = Instantiate(mjolnirEffect, MultiTags.FindWithMultiTag("MainCamera").transform.position, Quaternion.identity);
		MjolnirRange = mjolnirTrigger.GetComponent<BoxCollider2D>();
		// Also sets the initial damage
		mjolnirBehavior = mjolnirTrigger.GetComponent<MjolnirBehavior>();
		mjolnirBehavior.damage = mjolnirDamage;

		mjolnirTrigger.transform.position = MultiTags.FindWithMultiTag("MainCamera").transform.position;
		MjolnirRange.enabled = true;
		// This tenth of a second is the consumable's own duration; the spawned strike removes
		// itself separately once its own 0.2 second timer runs out.
		consumableDuration = .1f;
	}

	public override void UpdateConsumable() {
		base.UpdateConsumable();
	}

	public override void EndConsumableEffects() {
		base.EndConsumableEffects();
	}
}
