/*
 * Ship rune that, while equipped, spawns the FireballSpawnerPlayer prefab at the player every 12
 * seconds and sets the spawned FireEnchantedBehavior to follow the player.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fireball1 : BaseShipRune {
	private Object fireballSpawner;
    Object fireBallSpawner;
	/// <summary>
	/// Starting at 4 means the first spawn comes 8 seconds into equipped time, because the timer
	/// only advances in UpdateBoatRune.
	/// </summary>
	float spawnTimer = 4f;
	public float spawnCooldown = 12;

	public override void Init() {
		base.Init();
		shipRuneType = ShipRuneType.Fireball1;
		fireballSpawner = Resources.Load("FireballSpawnerPlayer");
	}

	public override void OnEquip() {
		base.OnEquip();
	}

	public override void UpdateBoatRune() {
		base.UpdateBoatRune();

		spawnTimer += Time.deltaTime;
		if (spawnTimer >= spawnCooldown) {
			GameObject particleEffect = Instantiate(fireballSpawner, player.transform.position, Quaternion.identity) as GameObject;
			particleEffect.GetComponent<FireEnchantedBehavior>().targetFollow = player;
			spawnTimer = 0;
		}
	}

	public override void OnUnequip() {
		base.OnUnequip();
	}
}
