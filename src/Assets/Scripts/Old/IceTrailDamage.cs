/*
 * Damages and slows each fish touching this trail piece once; the piece destroys itself lifeTime
 * seconds after Start. Weak points and tagged fish parts are resolved to their BasePathFindingAI,
 * and victims records the object that was hit, so a weak point and its fish's body can each be hit
 * once.
 */
using System.Collections.Generic;
using UnityEngine;

//Piece of the ice trail left behind the ship by the ice trail ship runes: damages and slows each fish that touches it once
public class IceTrailDamage : MonoBehaviour {
	[HideInInspector]
	public float iceDamage = 2f;
	[HideInInspector]
	public float lifeTime = 1f;
	private float slowAmount = 0.3f;
	private float slowLength = 1f;
	private List<GameObject> victims = new List<GameObject>();

	private void Start() {
		// Read in Start, so a lifeTime set just after instantiation still applies.
		Destroy(gameObject, lifeTime);
	}

	private void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject.HasTag("HardSurface")) {
			return;
		}
		GameObject victim = null;
		BasePathFindingAI baseAI = null;
		if (other.gameObject.HasTag("WeakPoint") && other.GetComponent<WeakPoint>() != null) {
			victim = other.gameObject;
			baseAI = other.GetComponent<WeakPoint>().baseAI;
		}
		else if (other.gameObject.HasTag("NormalFish") || other.gameObject.HasTag("NormalFishInner") || other.gameObject.HasTag("NormalFishInner2")
			|| other.gameObject.HasTag("NormalFishInner3") || other.gameObject.HasTag("NormalFishInner4")) {
			Transform fish = other.transform;
			// Climbs the parents to the first one with a BasePathFindingAI; if none is found,
			// there is no hit.
			while (fish != null && fish.GetComponent<BasePathFindingAI>() == null) {
				fish = fish.parent;
			}
			if (fish != null) {
				victim = fish.gameObject;
				baseAI = fish.GetComponent<BasePathFindingAI>();
			}
		}

		if (baseAI != null && !baseAI.isDead && !victims.Contains(victim)) {
			victims.Add(victim);
			baseAI.RecieveDamage(iceDamage, victim, gameObject);
			baseAI.RecieveSlow(slowAmount, slowLength, true);
		}
	}
}
