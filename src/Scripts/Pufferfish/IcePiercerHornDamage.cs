/*
 * FishDamage subclass whose Start sets playerKnockback to 600.
 */
using UnityEngine;

public class IcePiercerHornDamage : FishDamage {

	void Start () {
		playerKnockback = 600;
	}

	void Update () {
	
	}
}
