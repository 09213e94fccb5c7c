using System.Collections.Generic;
using UnityEngine;

// The fish prefabs: a parent with FishSpawner and the fish child with its AI class, body, minimap icon, weak points and
// damage spots; and the Resources the fish and their effects load.
static class Fish {
	static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

	public static void Register() {
		Effect("ParticleEffects/Fish/FishBloodOozeLgLoad");
		Effect("ParticleEffects/Fish/FishBloodOozeSmLoad");
		Effect("ParticleEffects/SmallCrystalDestructionParticles");
		Effect("ParticleEffects/SmallDesertDestructionParticles");

		CrystalPiranha p = Make<CrystalPiranha>("CrystalPiranha", 30, 4);
		p.isAttacking = true;
		p.isMinnow = true;
		p.fishDamage = 5;
		Make<CrystalPiranha>("Minnow", 10, 3).isMinnow = true;
		CrystalIcePiercer ice = Make<CrystalIcePiercer>("CrystalIcePiercer", 80, 3);
		ice.fishDamage = 10;
		ice.isAttacking = true;
		ice.chargeCooldown = 3;
		ice.forwardPoint = Part("ForwardPoint", ice.gameObject, 0, 4).transform;
		// the weak points stick out of its back
		for (int i = 0; i < 3; i++)
			WeakPoint(ice, "WeakPoint" + (i + 1), 25, (i - 1) * 0.8f, i == 1 ? -1.5f : -1.3f);
		Horn(ice.gameObject);

		GameObject spike = Projectile<PufferProjectile>("PufferSpike", 3);
		Make<CrystalMinnow>("CrystalMinnow", 10, 4).isMinnow = true;
		CrystalPuffling puffling = Make<CrystalPuffling>("CrystalPuffling", 20, 3);
		puffling.isAttacking = true;
		CrystalSpitter spitter = Make<CrystalSpitter>("CrystalSpitter", 30, 3);
		spitter.isAttacking = true;
		spitter.distanceToAttack = 12;
		Shooter(spitter, spike);
		CrystalPuffer puffer = Make<CrystalPuffer>("CrystalPuffer", 50, 2);
		puffer.isAttacking = true;
		puffer.distanceToAttack = 6;
		puffer.puffAttackTimer = 5;
		puffer.puffAnimTime = 0.75f;
		puffer.numSpikes = 8;
		puffer.chargeTime = 0.5f;
		puffer.spikeRadius = 2;
		puffer.attackCooldown = 1.5f;
		puffer.puffKnockBack = 1000;
		puffer.puffColliderRadius = 2;
		puffer.spikes = spike;
		puffer.animator.transitions["isAttacking"] = "Puff";
		Shooter(puffer, spike);
		CrystalFrostDaddyPuffer frost = Make<CrystalFrostDaddyPuffer>("CrystalFrostDaddyPuffer", 60, 2);
		frost.isAttacking = true;
		frost.puffPositions = new Transform[] { Part("PuffPosition", frost.gameObject, 0, 1).transform };
		frost.puffParticleEffect = Effect("FrostPuffParticles");
		GameObject beam = Part("FrostBeam", frost.gameObject, 0, 2);
		beam.AddComponent<PolygonCollider2D>().isTrigger = true;
		frost.beamObject = beam;
		CrystalIcePoker poker = Make<CrystalIcePoker>("CrystalIcePoker", 60, 3);
		poker.isAttacking = true;
		poker.chargeCooldown = 3;
		poker.forwardPoint = Part("ForwardPoint", poker.gameObject, 0, 4).transform;
		poker.hornDamage = Horn(poker.gameObject);
		CrystalIceCrusher crusher = Make<CrystalIceCrusher>("CrystalIceCrusher", 100, 3);
		crusher.isAttacking = true;
		crusher.chargeCooldown = 3;
		crusher.forwardPoint = Part("ForwardPoint", crusher.gameObject, 0, 4).transform;
		Horn(crusher.gameObject);

		// the Crystal bosses: Krakhammer (the elder fish) and Glasslasher (a frost-beam dragon)
		CrystalElderFish elder = Make<CrystalElderFish>("Krakhammer", 400, 4, true);
		elder.isAttacking = true;
		elder.hornDamage = 15;
		elder.hornKnockBack = 800;
		elder.chargeCooldown = 4;
		elder.damageNeededForTongue = 100;
		GameObject body = Part("ElderFishC1", elder.gameObject, 0, 0);
		Horn(body);
		elder.forwardPoint = Part("ForwardPoint", elder.gameObject, 0, 6).transform;
		elder.elderFishProjectile = spike;
		elder.elderFishSpawnLocation = Part("SpawnLeft", elder.gameObject, -2, 0).transform;
		elder.elderFishRightSpawnLocation = Part("SpawnRight", elder.gameObject, 2, 0).transform;
		elder.elderFishLeftOutPosition = Part("OutLeft", elder.gameObject, -4, 0).transform;
		elder.elderFishRightOutPosition = Part("OutRight", elder.gameObject, 4, 0).transform;
		elder.unleashHellPosition = Part("UnleashHell", elder.gameObject, 0, 0).transform;
		GameObject tongue = Part("Tongue", elder.gameObject, 0, 2);
		elder.tongue = tongue.transform;
		elder.tongueAnimator = tongue.AddComponent<Animator>();
		elder.tongueOuter = Part("TongueOuter", tongue, 0, 0);
		elder.tongueInner = Part("TongueInner", tongue, 0, 0);
		elder.leftWeakPoints = new[] { WeakPoint(elder, "LeftGill", 60, -1.5f, -1.5f) };
		elder.rightWeakPoints = new[] { WeakPoint(elder, "RightGill", 60, 1.5f, -1.5f) };
		CrystalDragon dragon = Make<CrystalDragon>("Glasslasher", 350, 4, true);
		dragon.isAttacking = true;
		dragon.distanceToAttack = 15;
		dragon.animator2 = dragon.animator;
		dragon.forwardPoint = Part("ForwardPoint", dragon.gameObject, 0, 6).transform;
		dragon.frostBeamParticlesTransform = Part("FrostBeamParticles", dragon.gameObject, 0, 3).transform;
		for (int i = 0; i < 4; i++)
			Part("Beam" + i, dragon.frostBeamParticlesTransform.gameObject, 0, i).AddComponent<ParticleSystem>();
		GameObject beam2 = Part("FrostBeam", dragon.gameObject, 0, 4);
		beam2.AddComponent<PolygonCollider2D>().isTrigger = true;
		dragon.beamObject = beam2;
		WeakPoint(dragon, "WeakPoint", 80, 0, -1.5f);
	}

	// The fish's head with its Horn, which hurts on contact.
	static FishDamage Horn(GameObject fish) {
		GameObject horn = Part("Horn", Part("IcecrusherHead", fish, 0, 1.2f), 0, 0.5f);
		CircleCollider2D c = horn.AddComponent<CircleCollider2D>();
		c.isTrigger = true;
		c.radius = 0.4f;
		return horn.AddComponent<IcePiercerHornDamage>();
	}

	// A fish that fires projectile from its mouth.
	static void Shooter(BasePathFindingAI fish, GameObject projectile) {
		fish.projectiles = new GameObject[] { projectile };
		fish.projectileSpawnLocations = new Transform[] { Part("Mouth", fish.gameObject, 0, 1).transform };
	}

	// An enemy bullet: a trigger that flies and hurts the player.
	static GameObject Projectile<T>(string name, float damage) where T : BaseProjectile {
		GameObject go = Engine.NewPrefab(name);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Rigidbody2D>().gravityScale = 0;
		CircleCollider2D c = go.AddComponent<CircleCollider2D>();
		c.isTrigger = true;
		c.radius = 0.3f;
		T p = go.AddComponent<T>();
		p.damage = damage;
		p.speed = 10;
		p.timeToDeath = 3;
		p.deathFadeSpeed = 1;
		return go;
	}

	public static GameObject Get(string name) {
		return prefabs[name];
	}

	static GameObject Effect(string path) {
		GameObject go = Engine.NewPrefab(path.Substring(path.LastIndexOf('/') + 1));
		go.AddComponent<ParticleSystem>();
		go.AddComponent<DestroyOnTime>();
		if (path.Contains("/"))
			Resources.Register(path, go);
		return go;
	}

	static GameObject Part(string name, GameObject parent, float x, float y) {
		GameObject go = Engine.NewPrefab(name);
		go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	// "<name>Spawner" with FishSpawner, holding the fish "<name>" (a boss has no spawner).
	static T Make<T>(string name, float health, float speed, bool boss = false) where T : BasePathFindingAI {
		GameObject spawner = boss ? null : Engine.NewPrefab(name + "Spawner");
		GameObject fish = boss ? Engine.NewPrefab(name) : Part(name, spawner, 0, 0);
		fish.AddTag("NormalFish");
		fish.AddComponent<SpriteRenderer>();
		Rigidbody2D body = fish.AddComponent<Rigidbody2D>();
		body.gravityScale = 0;
		body.drag = 1;
		fish.AddComponent<CircleCollider2D>().radius = 0.8f;
		T ai = fish.AddComponent<T>();
		ai.maxHealth = ai.currentHealth = health;
		ai.maxSpeed = speed;
		ai.nonPathfindingMaxSpeed = speed;
		ai.chanceOfBeingElite = 1;
		ai.animator = fish.AddComponent<Animator>();
		GameObject icon = Part("MiniMapIcon", fish, 0, 0);
		icon.AddComponent<SpriteRenderer>();
		ai.miniMapIcon = icon.transform;
		ai.fishEyes = new SpriteRenderer[0];
		ai.projectiles = new GameObject[0];
		ai.projectileSpawnLocations = new Transform[0];
		if (boss) {
			fish.AddTag("Boss");
			ai.isBoss = true;
			ai.bossBounty = 3000;
			prefabs[name] = fish;
			return ai;
		}
		FishSpawner fs = spawner.AddComponent<FishSpawner>();
		fs.childFish = fish;
		prefabs[name] = spawner;
		return ai;
	}

	static WeakPoint WeakPoint(BasePathFindingAI fish, string name, float health, float x, float y) {
		GameObject go = Part(name, fish.gameObject, x, y);
		go.AddTag("WeakPoint");
		go.AddComponent<SpriteRenderer>();
		CircleCollider2D c = go.AddComponent<CircleCollider2D>();
		c.isTrigger = true;
		c.radius = 0.5f;
		WeakPoint w = go.AddComponent<WeakPoint>();
		w.health = w.maxHealth = health;
		w.baseAI = fish;
		w.weakPointWeight = 0.8f;
		w.weakPointDamage = 10;
		w.damageText = Items.Get("Utility/DamageText");
		w.childrenWeakPoints = new Transform[0];
		return w;
	}
}
