using UnityEngine;

//The thrown spear: flies like the other projectiles and carries the spear runes' effects (damage, crit, knock-back, ice, poison, split shot) into the fish it hits
public class SpearProjectile : BaseProjectile {

	[HideInInspector]
	public bool hasLaunched;
	[HideInInspector]
	public bool hasHit;
	[HideInInspector]
	public bool hasCritShot;
	[HideInInspector]
	public bool hasSplitShot;
	[HideInInspector]
	public float iceDamage;
	[HideInInspector]
	public float slowAmount;
	[HideInInspector]
	public float slowLength;
	[HideInInspector]
	public float poisonDamage;
	[HideInInspector]
	public int numberOfPoisonTicks;
	[HideInInspector]
	public int splitShotCounter;
	[HideInInspector]
	public int splitShotTotal;

	//how long the spear stays stuck in what it hit; trailing runes stop once timeToDeath is this high
	private float stuckTime = 15f;
	private CameraFX cameraFX;
	private HUDEnemyHealth hudEnemyHealth;

	public override void Init () {
		base.Init();
		isPlayerSpear = true;
		cameraFX = GameObject.Find("Main Camera").GetComponent<CameraFX>();
		if (GameObject.Find("HUDEnemyHealth") != null) {
			hudEnemyHealth = GameObject.Find("HUDEnemyHealth").GetComponent<HUDEnemyHealth>();
		}
		Physics2D.IgnoreCollision(MultiTags.FindWithMultiTag("Player").GetComponent<Collider2D>(), GetComponent<Collider2D>());
	}

	//once thrown, the spear lives for timeToDeath seconds
	void Update () {
		if (hasLaunched) {
			if (timeToDeath >= 0) {
				timeToDeath -= Time.deltaTime;
			} else {
				Destroy(gameObject);
			}
		}
	}

	//the particles of a rune on the spear, sized by the rune's quality
	public void AddRuneParticle (GameObject runeParticles, ItemQuality itemQuality) {
		if (runeParticles == null) {
			return;
		}
		GameObject runeParticlesTemp = Instantiate(runeParticles, transform.position, transform.rotation) as GameObject;
		runeParticlesTemp.transform.SetParent(transform);
		if (runeParticlesTemp.GetComponent<BaseSpearRuneParticles>() != null) {
			runeParticlesTemp.GetComponent<BaseSpearRuneParticles>().Augment(itemQuality);
		}
	}

	void OnTriggerEnter2D (Collider2D other) {
		if (!hasLaunched || hasHit) {
			return;
		}
		//identifies what we hit, as the harpoon does
		GameObject victim;
		if (other.gameObject.HasTag("HardSurface")) {
			Deflect();
			return;
		} else if (other.gameObject.HasTag("WeakPoint")) {
			victim = other.gameObject;
		} else if (other.gameObject.HasTag("NormalFish")) {
			victim = other.gameObject;
		} else if (other.gameObject.HasTag("NormalFishInner")) {
			victim = other.transform.parent.gameObject;
		} else if (other.gameObject.HasTag("NormalFishInner2")) {
			victim = other.transform.parent.transform.parent.gameObject;
		} else if (other.gameObject.HasTag("NormalFishInner3")) {
			victim = other.transform.parent.transform.parent.transform.parent.gameObject;
		} else if (other.gameObject.HasTag("NormalFishInner4")) {
			victim = other.transform.parent.transform.parent.transform.parent.transform.parent.gameObject;
		} else {
			return;
		}
		HitFish(victim, other.transform);
	}

	void HitFish (GameObject victim, Transform hitPart) {
		WeakPoint weakPoint = victim.GetComponent<WeakPoint>();
		BasePathFindingAI baseAI;
		if (victim.HasTag("WeakPoint") && weakPoint != null) {
			baseAI = weakPoint.baseAI;
		} else {
			weakPoint = null;
			baseAI = victim.GetComponent<BasePathFindingAI>();
		}
		//a dead fish is passed through
		if (baseAI == null || baseAI.currentHealth <= 0) {
			return;
		}
		hasHit = true;

		//a crit shot shakes the camera harder
		if (hasCritShot) {
			cameraFX.Shake(0, cameraFX.shakeAmount * 2, 0);
		} else {
			cameraFX.Shake(0, 0, 0);
		}

		//rolls the damage (ice runes add theirs) and shows it over the fish or its weak point
		float hitDamage = (int)((damage + iceDamage) * Random.Range(0.8f, 1.2f));
		baseAI.RecieveDamage(hitDamage, victim, gameObject);

		//pushes the fish along the spear's flight, small fish less
		float push = knockBack;
		if (baseAI.name == "Piranha(Clone)" || baseAI.name == "Minnow(Clone)") {
			push = knockBack / 7.5f;
		}
		if (baseAI.GetComponent<Rigidbody2D>() != null) {
			baseAI.GetComponent<Rigidbody2D>().AddForce(direction * push);
		}

		if (slowAmount > 0) {
			baseAI.RecieveSlow(slowAmount, slowLength, true);
		}
		if (numberOfPoisonTicks > 0 && poisonDamage > 0) {
			if (weakPoint != null) {
				weakPoint.RecievePoison(numberOfPoisonTicks, poisonDamage, victim);
			} else {
				baseAI.RecievePoison(numberOfPoisonTicks, poisonDamage, victim);
			}
		}

		if (hudEnemyHealth != null) {
			hudEnemyHealth.SetEnemy(baseAI);
		}

		//the spear sticks in what it hit
		isMoving = false;
		GetComponent<Collider2D>().enabled = false;
		if (GetComponent<Rigidbody2D>() != null) {
			GetComponent<Rigidbody2D>().isKinematic = true;
		}
		transform.parent = hitPart;
		timeToDeath = stuckTime;
	}

	//bounces off a hard surface and sinks away
	void Deflect () {
		hasHit = true;
		cameraFX.Shake(0, 0, 0);
		isMoving = false;
		timeToDeath = 2.0f;
		GetComponent<Collider2D>().enabled = false;
		Rigidbody2D body = GetComponent<Rigidbody2D>();
		if (body != null) {
			body.AddForce(-direction.normalized * Random.Range(100, 300));
			body.freezeRotation = false;
			if (Random.Range(0, 2) == 1) {
				body.AddTorque(Random.Range(300, 1500));
			} else {
				body.AddTorque(Random.Range(-300, -1500));
			}
		}
		GetComponent<SpriteRenderer>().sortingOrder = -10;
		GetComponent<SpriteRenderer>().sortingLayerName = "Default";
	}
}
