using UnityEngine;

public class CrystalBossOneCollider : FishDamage {

		/// <summary>
		/// Replaces the FishDamage values for this collider: damage 5 and knockback 1200.
		/// </summary>
		void Start () {

				// Increase damage 
				damage = 5;

				// Knockback player more to prevent cheap strategy
				playerKnockback = 1200;

		}
	
	  void Update () {
	
		}
}
