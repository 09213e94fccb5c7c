/*
 * Each frame rewrites this Text with the player's health, max speed and boost cooldown.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stats : MonoBehaviour {
	PlayerController playerController;
	SpearManager spearManager;

	Text text;

	void Start () {
		GameObject player = MultiTags.FindWithMultiTag("Player");
		playerController = player.GetComponent<PlayerController>();
		spearManager = player.GetComponent<SpearManager>();
		text = GetComponent<Text>();
	}
	
	void Update () {
		text.text = "Ship Health: " + playerController.health
		+ "\nShip Speed: " + playerController.maxSpeed
		+ "\nBoost Cooldown: " + playerController.boostCooldown;
	}
}
