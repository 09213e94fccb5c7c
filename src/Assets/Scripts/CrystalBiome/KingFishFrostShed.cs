using UnityEngine;

//The king fish's rear: while isFiring it sheds patches of frost behind it that freeze the player
public class KingFishFrostShed : MonoBehaviour {

	public bool isFiring = false;
	public float shedCooldownTimer = 0.5f;
	private float originalShedCooldownTimer;
	private GameObject frost;

	void Start () {
		frost = Resources.Load("EliteFrost") as GameObject;
		originalShedCooldownTimer = shedCooldownTimer;
	}

	void Update () {
		if (isFiring && frost != null) {
			if (shedCooldownTimer >= 0)
				shedCooldownTimer -= Time.deltaTime * 1;
			else {
				//boss sized frost, as a frost enchanted boss leaves
				GameObject frostBuild = Instantiate(frost, transform.position, transform.rotation) as GameObject;
				if (frostBuild.GetComponent<FrostEnchantedBehavior>() != null) {
					frostBuild.GetComponent<FrostEnchantedBehavior>().lifeTime *= 2;
				}
				frostBuild.transform.localScale *= 1.25f;
				shedCooldownTimer = originalShedCooldownTimer;
			}
		}
	}
}
