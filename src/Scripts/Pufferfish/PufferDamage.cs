/*
 * FishDamage subclass whose Start sets playerKnockback to 400.
 */
using UnityEngine;

public class PufferDamage : FishDamage {

	void Start () {
		playerKnockback = 400;
	}

	void Update () {
	
	}
}
