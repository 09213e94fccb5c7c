/*
 * Short-lived strike that damages fish entering its trigger and destroys itself after 0.2 seconds.
 * OnTriggerEnter2D resolves the fish's root object from the tag of the collider it touched,
 * applies randomized damage and spawns a floating damage label. It then marks the fish so that,
 * while its mjolnirCanBeHit flag stays false, the same fish is not hit again.
 */
using UnityEngine;
using UnityEngine.UI;

public class MjolnirBehavior : MonoBehaviour {
	public float damage;
	GameObject victim;
	GameObject damageTextTemp;
	public GameObject damageText;
	/// <summary>
	/// Seconds left before this object destroys itself, counted down each frame in Update.
	/// </summary>
	float deathTimer = .2f;

	void Update() {
		if (deathTimer > 0) {
			deathTimer -= Time.deltaTime * 1f;
		} else {
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		victim = null;
		// If the thing coming in is a normal it can be hit
		if (MultiTagsHelperMethods.HasTag(other.gameObject, "NormalFish")) {
			victim = other.gameObject;
		} else if (MultiTagsHelperMethods.HasTag(other.gameObject, "NormalFishInner")) {
			// The Inner tags mark child colliders one, two or three levels below the fish root, so
			// the victim is found that many parents up.
			victim = other.transform.parent.gameObject;
		} else if (MultiTagsHelperMethods.HasTag(other.gameObject, "NormalFishInner2")) {
			victim = other.transform.parent.transform.parent.gameObject;
		} else if (MultiTagsHelperMethods.HasTag(other.gameObject, "NormalFishInner3")) {
			victim = other.transform.parent.transform.parent.transform.parent.gameObject;
		} 

		// Has to check if the fish even needs to push back etc
		if (victim != null && victim.GetComponent<BasePathFindingAI>().mjolnirCanBeHit) {
			// Randomize damage a little
			float variance = Random.Range(.8f, 1.2f);
			// The int cast truncates: with damage 50 and a variance of 1.13, 56.5 becomes 56.
			float hitDamage = (int)(damage * variance);
			// Hits weakpoints
			if (!MultiTagsHelperMethods.HasTag(victim, "WeakPoint")) {
				victim.GetComponent<BasePathFindingAI>().currentHealth -= hitDamage;
				if (victim.GetComponent<BasePathFindingAI>().currentHealth <= 0) {
					hitDamage = 0;
				}
			}

			// Damage Text to show such damage
			damageTextTemp = Instantiate(damageText, RectTransformUtility.WorldToScreenPoint(Camera.main, victim.transform.position), Quaternion.identity) as GameObject;
			// The label is created at the victim's screen position. Parenting with
			// worldPositionStays false keeps that value as its local position on the Canvas.
			damageTextTemp.transform.SetParent(GameObject.Find("Canvas").transform, false);
			damageTextTemp.GetComponent<DestroyOnTime>().hitTarget = transform;
			if (!MultiTagsHelperMethods.HasTag(victim, "WeakPoint")) {
				if (victim.GetComponent<BasePathFindingAI>().currentHealth <= 0) {
					damageTextTemp.GetComponent<Text>().color = new Color(1, .3f, .3f, 1);
					damageTextTemp.GetComponent<Text>().fontSize = 17;
					damageTextTemp.GetComponent<Text>().text = "Dead!";
				} else {
					damageTextTemp.GetComponent<Text>().color = new Color(1, .3f, .3f, 1);
					damageTextTemp.GetComponent<Text>().fontSize = 25;
					damageTextTemp.GetComponent<Text>().text = hitDamage.ToString();
				}
			}
			// Clearing mjolnirCanBeHit makes the check above skip this fish when any other of its
			// colliders enters the strike.
			victim.GetComponent<BasePathFindingAI>().mjolnirTimer = 100;
			victim.GetComponent<BasePathFindingAI>().mjolnirCanBeHit = false;
		}
	}
}
