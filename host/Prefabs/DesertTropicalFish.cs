using System.Collections.Generic;
using UnityEngine;

// The Desert and Tropical fish prefabs, built as Fish.cs builds the Crystal ones ("<name>Spawner" with FishSpawner holding the
// fish), the Desert boss Queen Verminess, the Beetleling the beetles hatch, the spider's web and the spit the fish fire.
static class DesertTropicalFish {
	static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
	// the nine kinds each biome's EnemySpawnController picks from (its colour schemes take them in threes)
	public static readonly string[] desert = { "DesertSnake", "DesertSnake2", "DesertCentipede", "DesertSpider", "DesertSpiderling",
		"DesertCatapillar", "DesertCatapillar2", "BeetleKing", "BeetleQueen" };
	public static readonly string[] tropical = { "JungleFrogSmall", "JungleFrogMedium", "JungleFrogLarge", "JungleWormSmall",
		"JungleWormMedium", "JungleWormLarge", "JungleFrogSmall", "JungleWormSmall", "JungleFrogMedium" };

	public static void Register() {
		GameObject venom = Fish.Projectile<BaseProjectile>("DesertVenom", 4), spit = Fish.Projectile<BaseProjectile>("JungleSpit", 5);
		GameObject dust = Effect("SandDust"), explosion = Effect("BeetleExplosion");
		// the web drifts, then spreads its WebCollider, which hurts and knocks the ship back
		GameObject web = Fish.Projectile<SpiderWebProjectile>("SpiderWeb", 5);
		web.AddComponent<Animator>();
		web.GetComponent<BaseProjectile>().knockBack = 200;
		Trigger<SpiderWebDamage>("WebCollider", web, 0, 0, 2, 1);
		// a sand cloud the caterpillars blow: it slows the ship
		GameObject puff = Engine.NewPrefab("SandPuff");
		puff.transform.localScale = new Vector3(0.2f, 0.2f, 1);
		puff.AddComponent<CircleCollider2D>().isTrigger = true;
		DealStun sand = puff.AddComponent<DealStun>();
		sand.lengthOfStun = 1;
		sand.amountSlowed = 0.5f;
		GameObject beetleling = Beetleling(null).gameObject;

		DesertSnake snake = Make<DesertSnake>("DesertSnake", 60, 5);
		snake.fishDamage = 10;
		snake.attackTimer = 6;
		snake.circleMoveSpeed = 9;
		snake.circleAccelSpeed = 8;
		snake.forwardPoint = Common.Part("ForwardPoint", snake.gameObject, 0, 4).transform;
		DesertSnakeWeakPoint head = Fish.WeakPoint<DesertSnakeWeakPoint>(snake, "Head", 30, 0, 1.5f, snake.gameObject);
		head.isSnakeHead = true;
		snake.headAnimator = head.gameObject.AddComponent<Animator>();
		snake.mouth = Trigger<FishDamage>("Mouth", head.gameObject, 0, 0.6f, 1, 1).GetComponent<BoxCollider2D>();
		DesertSnake2 chawer = Make<DesertSnake2>("DesertSnake2", 50, 5);
		chawer.fishDamage = 8;
		chawer.forwardPoint = Common.Part("ForwardPoint", chawer.gameObject, 0, 4).transform;
		Trigger<FishDamage>("Jaw", chawer.gameObject, 0, 1.2f, 1, 1);
		Segments(chawer, 2, 20);
		DesertCentipede centipede = Make<DesertCentipede>("DesertCentipede", 70, 4);
		centipede.isAttacking = true;
		centipede.fishDamage = 8;
		centipede.forwardPoint = Common.Part("ForwardPoint", centipede.gameObject, 0, 4).transform;
		Trigger<FishDamage>("Jaw", centipede.gameObject, 0, 1.2f, 1, 1);
		for (int i = 0; i < 2; i++)
			Common.Part("Leg" + i, centipede.gameObject, i * 2 - 1, 0).AddComponent<Animator>();
		Segments(centipede, 3, 20);

		DesertSpider spider = Make<DesertSpider>("DesertSpider", 60, 4);
		spider.isAttacking = true;
		spider.fishDamage = 6;
		spider.projectile = web;
		spider.dropRate = 0.6f;
		spider.numberOfProjectiles = 3;
		spider.headAnimator = Common.Part("Head", spider.gameObject, 0, 1).AddComponent<Animator>();
		spider.forwardLocation = Common.Part("ForwardLocation", spider.gameObject, 0, 3).transform;
		spider.dropTransform = Common.Part("Spinneret", spider.gameObject, 0, -1.2f).transform;
		spider.ass = Common.Part("Abdomen", spider.gameObject, 0, -2).transform;
		spider.fishDamagePoints = new[] { Trigger<FishDamage>("Fangs", spider.gameObject, 0, 1.3f, 1, 0.6f) };
		Fish.Shooter(spider, venom);
		DesertSpiderling spiderling = Make<DesertSpiderling>("DesertSpiderling", 25, 5);
		spiderling.isAttacking = true;
		spiderling.headAnimator = Common.Part("Head", spiderling.gameObject, 0, 0.6f).AddComponent<Animator>();
		spiderling.forwardLocation = Common.Part("ForwardLocation", spiderling.gameObject, 0, 3).transform;
		Fish.Shooter(spiderling, venom);

		DesertCatapillar cat = Make<DesertCatapillar>("DesertCatapillar", 80, 3);
		cat.fishDamage = 8;
		cat.leftHorn = Trigger<FishDamage>("LeftHorn", cat.gameObject, -0.5f, 1.4f, 0.5f, 0.8f);
		cat.rightHorn = Trigger<FishDamage>("RightHorn", cat.gameObject, 0.5f, 1.4f, 0.5f, 0.8f);
		cat.puffPositions = new[] { Common.Part("PuffLeft", cat.gameObject, -0.9f, 0).transform, Common.Part("PuffRight", cat.gameObject, 0.9f, 0).transform };
		cat.puff = puff;
		cat.sandConeParticlesPrefab = dust;
		DesertCatapillar2 cat2 = Make<DesertCatapillar2>("DesertCatapillar2", 80, 3);
		cat2.fishDamage = 8;
		cat2.leftHorn = Trigger<FishDamage>("LeftHorn", cat2.gameObject, -0.5f, 1.4f, 0.5f, 0.8f);
		cat2.rightHorn = Trigger<FishDamage>("RightHorn", cat2.gameObject, 0.5f, 1.4f, 0.5f, 0.8f);
		cat2.puffPositions = new[] { Common.Part("PuffLeft", cat2.gameObject, -0.9f, 0).transform, Common.Part("PuffRight", cat2.gameObject, 0.9f, 0).transform };
		cat2.puff = puff;
		cat2.sandConeParticlesPrefab = dust;
		cat2.forwardPoint = Common.Part("ForwardPoint", cat2.gameObject, 0, 4).transform;

		// the beetles chase, hatch Beetlelings and, when they die, burst in an explosion that stuns (DealStun)
		BeetleKing king = Make<BeetleKing>("BeetleKing", 150, 6, 3);
		king.isAttacking = king.usingPathfinding = true;
		king.fishDamage = 12;
		king.headAnimator = Common.Part("Head", king.gameObject, 0, 1.5f).AddComponent<Animator>();
		king.armsAnimator = Common.Part("Arms", king.gameObject, 0, 0.5f).AddComponent<Animator>();
		king.piranhaChildren = new[] { beetleling };
		king.piranhaSpawnPoint = Common.Part("SpawnPoint", king.gameObject, 0, 2).transform;
		king.spawnBeetleParticles = dust;
		king.explosionParticles = explosion;
		// its front reaches back under its head, so a ship it sits on is in front
		DesertBeetleKingColliderNotifier front = Trigger<DesertBeetleKingColliderNotifier>("FrontCollider", king.gameObject, 0, 1.5f, 3, 3.2f);
		front.beetleKing = king;
		front.isFrontCollider = true;
		Trigger<DesertBeetleKingColliderNotifier>("BackCollider", king.gameObject, 0, -3, 3, 3).beetleKing = king;
		Trigger<FishDamage>("Mandibles", king.gameObject, 0, 1.6f, 1, 0.6f);
		BeetleQueen queen = Make<BeetleQueen>("BeetleQueen", 150, 6, 3);
		queen.isAttacking = queen.usingPathfinding = true;
		queen.fishDamage = 10;
		queen.headAnimator = Common.Part("Head", queen.gameObject, 0, 1.5f).AddComponent<Animator>();
		queen.explosionParticles = explosion;
		queen.gutSkin = Common.Part("GutSkin", queen.gameObject, 0, -1);
		queen.gutSkin.AddComponent<SpriteRenderer>();
		// the brood she carries shows (and comes out) when she dies
		queen.gutParts = Common.Part("GutParts", queen.gameObject, 0, -1);
		queen.piranhaChildren = new[] { Beetleling(queen.gutParts).gameObject, Beetleling(queen.gutParts).gameObject };
		queen.gutParts.SetActive(false);
		Trigger<FishDamage>("Mandibles", queen.gameObject, 0, 1.6f, 1, 0.6f);

		// Queen Verminess: the Desert boss, which swipes, hatches Beetlelings in front and from her pustules behind
		DesertElderFish1 elder = Body<DesertElderFish1>("Queen Verminess", null, 600, 6);
		elder.gameObject.AddTag("Boss");
		elder.isBoss = elder.isAttacking = elder.usingPathfinding = true;
		elder.bossBounty = 3000;
		// as heavy as the Crystal bosses: a spear's knock-back nudges her
		elder.GetComponent<Rigidbody2D>().mass = 50;
		elder.fishDamage = 15;
		elder.leftArm = Common.Part("LeftArm", elder.gameObject, -1.5f, 0.5f).AddComponent<Animator>();
		elder.rightArm = Common.Part("RightArm", elder.gameObject, 1.5f, 0.5f).AddComponent<Animator>();
		elder.head = Common.Part("Head", elder.gameObject, 0, 2).transform;
		elder.headAnimator = elder.head.gameObject.AddComponent<Animator>();
		Trigger<FishDamage>("Mandibles", elder.head.gameObject, 0, 0.6f, 1.2f, 0.6f);
		elder.piranhaChildren = new[] { beetleling };
		elder.spawnBeetleParticles = dust;
		elder.piranhaSpawnPoint = Common.Part("SpawnPoint", elder.gameObject, 0, 3).transform;
		elder.pussSpawnPoints = new List<Transform>();
		for (int i = 0; i < 3; i++)
			elder.pussSpawnPoints.Add(Common.Part("SpawnPoint", Common.Part("Pustule" + i, elder.gameObject, i - 1, -1.5f), 0, -0.5f).transform);
		elder.sack = Common.Part("Sack", elder.gameObject, 0, -2).transform;
		elder.sackParts = Common.Part("SackParts", elder.gameObject, 0, -2).transform;
		elder.piranhaSpawnedAtDeath = new[] { Beetleling(elder.sack.gameObject).gameObject, Beetleling(elder.sack.gameObject).gameObject };
		// carried in the sack, still, until her death bursts it and wakes them
		foreach (GameObject brood in elder.piranhaSpawnedAtDeath) {
			brood.GetComponent<Collider2D>().enabled = false;
			brood.GetComponent<BasePathFindingAI>().enabled = false;
		}
		elder.sackParts.gameObject.SetActive(false);
		// the front reaches back under her head, so a ship she sits on is in front
		string[] sides = { "Front", "Back", "Left", "Right" };
		for (int i = 0; i < 4; i++) {
			DesertElderCollider1 side = Trigger<DesertElderCollider1>(sides[i] + "Collider", elder.gameObject, i == 2 ? -3 : i == 3 ? 3 : 0, i == 0 ? 2 : i == 1 ? -3 : 0, i < 2 ? 3 : 2, i == 0 ? 4.2f : 3);
			side.beetleKing = elder;
			side.isFrontCollider = i == 0;
			side.isBackCollider = i == 1;
			side.isLeftCollider = i == 2;
			side.isRightCollider = i == 3;
		}
		prefabs["Queen Verminess"] = elder.gameObject;

		// the jungle frogs hop around the ship and lash their tongue(s) at it
		JungleFrogSmall frog = Make<JungleFrogSmall>("JungleFrogSmall", 30, 4);
		frog.fishDamage = 6;
		// the tongue's own clip (JungleFrogSmall.attackAnimation, a legacy Animation) is stopped: the Animator's Attacking lashes it
		GameObject tongue = Trigger<FishDamage>("Tongue", frog.gameObject, 0, 1.5f, 0.5f, 1.5f).gameObject;
		tongue.AddComponent<Animation>();
		tongue.AddComponent<StopAnimating>();
		JungleFrogMedium frog2 = Make<JungleFrogMedium>("JungleFrogMedium", 50, 4);
		frog2.fishDamage = 8;
		Animator[] heads = new Animator[3];
		for (int i = 0; i < 3; i++) {
			GameObject h = Common.Part("Head" + i, frog2.gameObject, i - 1, 1);
			heads[i] = h.AddComponent<Animator>();
			Trigger<FishDamage>("Tongue", h, 0, 0.8f, 0.4f, 1.2f);
		}
		frog2.leftHead = heads[0];
		frog2.middleHead = heads[1];
		frog2.rightHead = heads[2];
		JungleFrogLarge frog3 = Make<JungleFrogLarge>("JungleFrogLarge", 80, 4, 2);
		frog3.fishDamage = 10;
		Trigger<FishDamage>("Tongue", frog3.gameObject, 0, 1.8f, 0.6f, 2);

		// the jungle worms spit at the ship from the end it is at (their front/back triggers tell them)
		JungleWormSmall worm = Worm<JungleWormSmall>("JungleWormSmall", 30, spit);
		worm.frontPoint = Common.Part("FrontPoint", worm.gameObject, 0, 2).transform;
		for (int i = 0; i < 2; i++) {
			JungleWormCheckFrontAndBack c = Trigger<JungleWormCheckFrontAndBack>(i == 0 ? "FrontCheck" : "BackCheck", worm.gameObject, 0, i == 0 ? 3 : -3, 3, 3);
			c.jungleWormSmall = worm;
			c.isFrontCollider = i == 0;
		}
		JungleWormMedium worm2 = Worm<JungleWormMedium>("JungleWormMedium", 50, spit);
		worm2.frontPoint = Common.Part("FrontPoint", worm2.gameObject, 0, 2).transform;
		for (int i = 0; i < 2; i++) {
			JungleWormCheckFrontAndBack2 c = Trigger<JungleWormCheckFrontAndBack2>(i == 0 ? "FrontCheck" : "BackCheck", worm2.gameObject, 0, i == 0 ? 3 : -3, 3, 3);
			c.jungleWormSmall = worm2;
			c.isFrontCollider = i == 0;
		}
		JungleWormLarge worm3 = Worm<JungleWormLarge>("JungleWormLarge", 80, spit);
		worm3.frontPoint = Common.Part("FrontPoint", worm3.gameObject, 0, 2).transform;
		for (int i = 0; i < 2; i++) {
			JungleWormCheckFrontAndBack3 c = Trigger<JungleWormCheckFrontAndBack3>(i == 0 ? "FrontCheck" : "BackCheck", worm3.gameObject, 0, i == 0 ? 3 : -3, 3, 3);
			c.jungleWormLarge = worm3;
			c.isFrontCollider = i == 0;
		}
		// its three body segments each open up (bodyParts) and spit, fanning out ahead of it
		worm3.bodyParts = new GameObject[3];
		worm3.originalBodyParts = new GameObject[3];
		worm3.shotSpawnLocations = new Transform[3];
		worm3.shotDirection = new Transform[3];
		for (int i = 0; i < 3; i++) {
			worm3.originalBodyParts[i] = Common.Part("Segment" + i, worm3.gameObject, 0, 1 - i);
			worm3.originalBodyParts[i].AddComponent<SpriteRenderer>();
			worm3.bodyParts[i] = Common.Part("OpenSegment" + i, worm3.gameObject, 0, 1 - i);
			worm3.bodyParts[i].AddComponent<SpriteRenderer>();
			worm3.bodyParts[i].SetActive(false);
			worm3.shotSpawnLocations[i] = Common.Part("ShotSpawn", worm3.originalBodyParts[i], 0, 0.5f).transform;
			worm3.shotDirection[i] = Common.Part("ShotDirection" + i, worm3.gameObject, i - 1, 4).transform;
		}
	}

	public static GameObject Get(string name) {
		return prefabs[name];
	}

	// A trigger box on the fish with the script that handles what touches it.
	static T Trigger<T>(string name, GameObject parent, float x, float y, float width, float height) where T : Component {
		GameObject go = Common.Part(name, parent, x, y);
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		box.size = new Vector2(width, height);
		return go.AddComponent<T>();
	}

	static GameObject Effect(string name) {
		GameObject go = Engine.NewPrefab(name);
		go.AddComponent<ParticleSystem>();
		return go;
	}

	// The fish: body, collider, its AI class, animator and minimap icon; a prefab of its own, or a child of parent (a gut or
	// sack it bursts from, without a body of its own until then).
	static T Body<T>(string name, GameObject parent, float health, float speed) where T : BasePathFindingAI {
		GameObject fish = parent != null ? Common.Part(name, parent, 0, 0) : Engine.NewPrefab(name);
		fish.AddTag("NormalFish");
		fish.AddComponent<SpriteRenderer>();
		if (parent == null) {
			Rigidbody2D body = fish.AddComponent<Rigidbody2D>();
			body.gravityScale = 0;
			body.drag = 1;
		}
		fish.AddComponent<CircleCollider2D>().radius = 0.8f;
		T ai = fish.AddComponent<T>();
		ai.maxHealth = ai.currentHealth = health;
		ai.maxSpeed = ai.nonPathfindingMaxSpeed = speed;
		ai.animator = fish.AddComponent<Animator>();
		GameObject icon = Common.Part("MiniMapIcon", fish, 0, 0);
		icon.AddComponent<SpriteRenderer>();
		ai.miniMapIcon = icon.transform;
		ai.fishEyes = new SpriteRenderer[0];
		ai.projectiles = new GameObject[0];
		ai.projectileSpawnLocations = new Transform[0];
		return ai;
	}

	// "<name>Spawner" with FishSpawner, holding the fish "<name>".
	static T Make<T>(string name, float health, float speed, float spawnWeight = 1) where T : BasePathFindingAI {
		GameObject spawner = Engine.NewPrefab(name + "Spawner");
		T ai = Body<T>(name, null, health, speed);
		ai.transform.SetParent(spawner.transform, false);
		FishSpawner fs = spawner.AddComponent<FishSpawner>();
		fs.childFish = ai.gameObject;
		fs.spawnWeight = spawnWeight;
		prefabs[name] = spawner;
		return ai;
	}

	// A small beetle that chases the ship and bites it on contact (its body is a trigger).
	static Beetleling Beetleling(GameObject parent) {
		Beetleling b = Body<Beetleling>("Beetleling", parent, 10, 6);
		b.GetComponent<CircleCollider2D>().isTrigger = true;
		b.GetComponent<CircleCollider2D>().radius = 0.5f;
		b.isAttacking = true;
		b.fishDamage = 4;
		return b;
	}

	static T Worm<T>(string name, float health, GameObject spit) where T : BasePathFindingAI {
		T worm = Make<T>(name, health, 3, health > 50 ? 2 : 1);
		// heavy enough that the push of its own spit only backs it off
		worm.GetComponent<Rigidbody2D>().mass = 20 + health;
		worm.usingPathfinding = true;
		worm.projectileDamage = 4;
		Fish.Shooter(worm, spit);
		return worm;
	}

	// Body segments that share their health (ConnectedWeakPoint): a hit on one is a hit on each, and on the fish once.
	static void Segments(BasePathFindingAI fish, int count, float health) {
		ConnectedWeakPoint[] segments = new ConnectedWeakPoint[count];
		for (int i = 0; i < count; i++)
			segments[i] = Fish.WeakPoint<ConnectedWeakPoint>(fish, "Segment" + (i + 1), health, 0, -1.2f * (i + 1), fish.gameObject);
		for (int i = 0; i < count; i++)
			segments[i].listOfWeakPoints = System.Array.FindAll(segments, s => s != segments[i]);
	}
}
