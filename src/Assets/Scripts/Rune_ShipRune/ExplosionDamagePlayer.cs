/*
 * Explosion trigger that damages a fish or weak point it touches, updates the enemy health
 * display, shows a floating damage label and then destroys the object two levels above it.
 * Touching a Destructible object also destroys that ancestor but deals no damage. Any other
 * collider is ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExplosionDamagePlayer : MonoBehaviour {
	GameObject victim;
	WeakPoint weakPoint;
	HUDEnemyHealth hudEnemyHealth;
	public GameObject damageText;
	GameObject damageTextTemp;
	float damage = 10f;

	void Start() {
		// Found once here; after each hit the HUD is pointed at the victim.
		hudEnemyHealth = GameObject.Find("HUDEnemyHealth").GetComponent<HUDEnemyHealth>();
	}

	void OnTriggerEnter2D(Collider2D other) {
		// If the thing coming in is a weakpoint, it takes damage
		if (MultiTagsHelperMethods.HasTag(other.gameObject, "WeakPoint")) {
			victim = other.gameObject;
		} else if (MultiTagsHelperMethods.HasTag(other.gameObject, "NormalFish")) {
			victim = other.gameObject;
		} else if (MultiTagsHelperMethods.HasTag(other.gameObject, "NormalFishInner")) {
			victim = other.transform.parent.gameObject;
		} else if (MultiTagsHelperMethods.HasTag(other.gameObject, "NormalFishInner2")) {
			victim = other.transform.parent.transform.parent.gameObject;
		} else if (MultiTagsHelperMethods.HasTag(other.gameObject, "Destructible")) {
			// This destroys the explosion's grandparent, not the Destructible object itself.
			Destroy(transform.parent.parent.gameObject);
		} else {
			return;
		}
		if (victim) {
			BasePathFindingAI tempAI = victim.GetComponent<BasePathFindingAI>();
			// Fish lose currentHealth on their path-finding AI, while weak points lose health on
			// their WeakPoint component. A killing blow sets damage to zero.
			if (!MultiTagsHelperMethods.HasTag(victim, "WeakPoint")) {
				victim.GetComponent<BasePathFindingAI>().currentHealth -= damage;
				if (victim.GetComponent<BasePathFindingAI>().currentHealth <= 0f) {
					damage = 0;
				}
				hudEnemyHealth.SetEnemy(victim.GetComponent<BasePathFindingAI>());
			} else if (MultiTagsHelperMethods.HasTag(victim, "WeakPoint")) {
				weakPoint = victim.GetComponent<WeakPoint>();
				victim.GetComponent<WeakPoint>().health -= damage;
				if (victim.GetComponent<WeakPoint>().health <= 0) {
					damage = 0;
				}
				hudEnemyHealth.SetEnemy(victim.GetComponent<BasePathFindingAI>());
			}

			// Damage Text to show such damage
			damageTextTemp = Instantiate(damageText, RectTransformUtility.WorldToScreenPoint(Camera.main, transform.position), Quaternion.identity) as GameObject;
			// The label starts at the explosion's screen position and keeps it as its local
			// position under GameCanvas.
			damageTextTemp.transform.SetParent(GameObject.Find("GameCanvas").transform, false);
			damageTextTemp.GetComponent<DestroyOnTime>().hitTarget = transform;
			// A destroyed weak point shows Harpoon! in orange, and a fish at zero health shows
			// Dead! in red. Otherwise the damage number appears.
			if (MultiTagsHelperMethods.HasTag(victim, "WeakPoint") && victim.GetComponent<WeakPoint>().health <= 0) {
				damageTextTemp.GetComponent<Text>().color = new Color(1, .6f, 0, 1);
				damageTextTemp.GetComponent<Text>().fontSize = 17;
				damageTextTemp.GetComponent<Text>().text = "Harpoon!";
			} else if (MultiTagsHelperMethods.HasTag(victim, "WeakPoint") && victim.GetComponent<WeakPoint>().health > 0) {
				damageTextTemp.GetComponent<Text>().color = new Color(1, .3f, .3f, 1);
				damageTextTemp.GetComponent<Text>().fontSize = 25;
				damageTextTemp.GetComponent<Text>().text = damage.ToString();
			}
			if (!MultiTagsHelperMethods.HasTag(victim, "WeakPoint")) {
				if (victim.GetComponent<BasePathFindingAI>().currentHealth <= 0) {
					damageTextTemp.GetComponent<Text>().color = new Color(1, .3f, .3f, 1);
					damageTextTemp.GetComponent<Text>().fontSize = 17;
					damageTextTemp.GetComponent<Text>().text = "Dead!";
				} else {
					damageTextTemp.GetComponent<Text>().color = new Color(1, .3f, .3f, 1);
					damageTextTemp.GetComponent<Text>().fontSize = 25;
					damageTextTemp.GetComponent<Text>().text = damage.ToString();
				}
			}
			if (victim) {
				// Removing the grandparent ends the explosion after a single hit.
				Destroy(transform.parent.parent.gameObject);
			}
		}


	}
}
