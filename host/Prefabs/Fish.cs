using System.Collections.Generic;
using UnityEngine;

// The fish prefabs: a parent with FishSpawner (its spawn weight) and the fish child with its AI class, movement settings, body,
// minimap icon, weak points and damage spots; the Crystal bosses; the older prototype AI (BaseAI family, first Crystal boss);
// and the Resources the fish and their elite effects load.
static class Fish {
	static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

	public static void Register() {
		Effect("ParticleEffects/Fish/FishBloodOozeLgLoad");
		Effect("ParticleEffects/Fish/FishBloodOozeSmLoad");
		Effect("ParticleEffects/SmallCrystalDestructionParticles");
		Effect("ParticleEffects/SmallDesertDestructionParticles");
		// the elites' effects: a patch of frost that freezes, and fireballs that circle the fish
		GameObject frostPatch = Engine.NewPrefab("EliteFrost");
		frostPatch.AddComponent<CircleCollider2D>().isTrigger = true;
		frostPatch.AddComponent<FrostEnchantedBehavior>();
		Resources.Register("EliteFrost", frostPatch);
		GameObject fireball = Engine.NewPrefab("EnemyFireball");
		fireball.AddComponent<SpriteRenderer>();
		fireball.AddComponent<CircleCollider2D>().isTrigger = true;
		fireball.AddComponent<FishDamage>().damage = 5;
		GameObject fireSpawner = Engine.NewPrefab("FireballSpawnerEnemy");
		fireSpawner.AddComponent<FireEnchantedBehavior>().fireball = fireball;
		Resources.Register("FireballSpawnerEnemy", fireSpawner);

		// the nine Crystal kinds, in the spawn controller's colour-wheel order, each with its spawn weight (a zone holds at most 16)
		CrystalPiranha p = Make<CrystalPiranha>("CrystalPiranha", 30, 4);
		p.isAttacking = true;
		p.isMinnow = true;
		p.fishDamage = 5;
		Make<CrystalPiranha>("Minnow", 10, 3).isMinnow = true;
		CrystalIcePiercer ice = Make<CrystalIcePiercer>("CrystalIcePiercer", 80, 3, 4);
		ice.fishDamage = 10;
		ice.isAttacking = true;
		ice.chargeCooldown = 3;
		// the horned chargers are heavy too: after a charge they swim without drag (as Krakhammer does), so a push would last
		ice.GetComponent<Rigidbody2D>().mass = 10;
		ice.forwardPoint = Common.Part("ForwardPoint", ice.gameObject, 0, 4).transform;
		// the weak points stick out of its back
		for (int i = 0; i < 3; i++)
			WeakPoint(ice, "WeakPoint" + (i + 1), 25, (i - 1) * 0.8f, i == 1 ? -1.5f : -1.3f);
		Horn(ice.gameObject);

		GameObject spike = Projectile<PufferProjectile>("PufferSpike", 3);
		CrystalMinnow minnow = Make<CrystalMinnow>("CrystalMinnow", 10, 4);
		minnow.isMinnow = true;
		minnow.runDistance = 10;
		CrystalPuffling puffling = Make<CrystalPuffling>("CrystalPuffling", 20, 3, 2);
		puffling.isAttacking = true;
		puffling.usingPathfinding = puffling.isChasingAfterPlayer = true;
		puffling.fishDamage = 6;
		puffling.distanceToAttack = 2.1f;
		CrystalSpitter spitter = Make<CrystalSpitter>("CrystalSpitter", 30, 3, 3);
		spitter.isAttacking = true;
		spitter.distanceToAttack = 12;
		spitter.runDistance = 20;
		Shooter(spitter, spike);
		CrystalPuffer puffer = Make<CrystalPuffer>("CrystalPuffer", 50, 2, 3);
		puffer.isAttacking = true;
		puffer.usingPathfinding = puffer.isChasingAfterPlayer = true;
		puffer.distanceToAttack = 6;
		puffer.puffAttackTimer = 5;
		puffer.puffAnimTime = 0.75f;
		puffer.numSpikes = 8;
		puffer.chargeTime = 0.5f;
		puffer.spikeRadius = 2;
		puffer.attackCooldown = 1.5f;
		puffer.puffKnockBack = 1000;
		puffer.puffColliderRadius = 2;
		puffer.fishDamage = 8;
		puffer.spikes = spike;
		puffer.animator.transitions["isAttacking"] = "Puff";
		Shooter(puffer, spike);
		CrystalFrostDaddyPuffer frost = Make<CrystalFrostDaddyPuffer>("CrystalFrostDaddyPuffer", 60, 2, 5);
		frost.isAttacking = true;
		frost.isChasingAfterPlayer = true;
		frost.distanceToAttack = 4;
		frost.fishDamage = 8;
		frost.puffPositions = new Transform[] { Common.Part("PuffPosition", frost.gameObject, 0, 1).transform };
		frost.puffParticleEffect = Effect("FrostPuffParticles");
		GameObject beam = Common.Part("FrostBeam", frost.gameObject, 0, 2);
		beam.AddComponent<PolygonCollider2D>().isTrigger = true;
		beam.AddComponent<FishDamage>().damage = 4;
		frost.beamObject = beam;
		frost.beamEndSize = new Vector2(1, 4);
		CrystalIcePoker poker = Make<CrystalIcePoker>("CrystalIcePoker", 60, 3, 4);
		poker.isAttacking = true;
		poker.chargeCooldown = 3;
		poker.GetComponent<Rigidbody2D>().mass = 10;
		poker.forwardPoint = Common.Part("ForwardPoint", poker.gameObject, 0, 4).transform;
		poker.hornDamage = Horn(poker.gameObject);
		CrystalIceCrusher crusher = Make<CrystalIceCrusher>("CrystalIceCrusher", 100, 3, 6);
		crusher.isAttacking = true;
		crusher.chargeCooldown = 3;
		crusher.GetComponent<Rigidbody2D>().mass = 10;
		crusher.forwardPoint = Common.Part("ForwardPoint", crusher.gameObject, 0, 4).transform;
		Horn(crusher.gameObject);
		// the drake spits bursts like the spitter, then flies off
		CrystalDrake drake = Make<CrystalDrake>("CrystalDrake", 70, 4, 4);
		drake.isAttacking = true;
		drake.distanceToAttack = 12;
		drake.runDistance = 20;
		drake.numberOfProjectiles = 3;
		Shooter(drake, spike);

		// the Crystal bosses: Krakhammer (the elder fish), Glasslasher (a frost-beam dragon) and Leviathan (the king fish)
		// Krakhammer sleeps where it appears until it is hurt
		CrystalElderFish elder = Make<CrystalElderFish>("Krakhammer", 400, 4, 0);
		elder.hornDamage = 15;
		elder.hornKnockBack = 800;
		elder.chargeCooldown = 4;
		elder.chargeLength = 5;
		elder.damageNeededForTongue = 100;
		elder.numberOfProjectiles = 4;
		GameObject body = Common.Part("ElderFishC1", elder.gameObject, 0, 0);
		Horn(body);
		elder.forwardPoint = Common.Part("ForwardPoint", elder.gameObject, 0, 6).transform;
		elder.elderFishProjectile = spike;
		elder.elderFishSpawnLocation = Common.Part("SpawnLeft", elder.gameObject, -2, 0).transform;
		elder.elderFishRightSpawnLocation = Common.Part("SpawnRight", elder.gameObject, 2, 0).transform;
		elder.elderFishLeftOutPosition = Common.Part("OutLeft", elder.gameObject, -4, 0).transform;
		elder.elderFishRightOutPosition = Common.Part("OutRight", elder.gameObject, 4, 0).transform;
		elder.unleashHellPosition = Common.Part("UnleashHell", elder.gameObject, 0, 0).transform;
		GameObject tongue = Common.Part("Tongue", elder.gameObject, 0, 2);
		elder.tongue = tongue.transform;
		elder.tongueAnimator = tongue.AddComponent<Animator>();
		elder.tongueInner = Common.Part("TongueInner", tongue, 0, 0);
		// the tongue comes out once the fish has taken enough damage: a weak point that stays on the harpoon
		WeakPoint lick = WeakPoint(elder, "TongueOuter", 50, 0, 1, tongue);
		lick.stayConnectedToHarpoon = true;
		lick.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
		CrystalElderFishC1Tongue licker = lick.gameObject.AddComponent<CrystalElderFishC1Tongue>();
		licker.weakPoint = lick;
		licker.animator = elder.tongueAnimator;
		licker.tongueInner = elder.tongueInner;
		licker.damageText = lick.damageText;
		elder.tongueOuter = lick.gameObject;
		lick.gameObject.SetActive(false);
		elder.leftWeakPoints = new[] { WeakPoint(elder, "LeftGill", 60, -1.5f, -1.5f) };
		elder.rightWeakPoints = new[] { WeakPoint(elder, "RightGill", 60, 1.5f, -1.5f) };
		CrystalDragon dragon = Make<CrystalDragon>("Glasslasher", 350, 4, 0);
		dragon.isAttacking = true;
		dragon.distanceToAttack = 15;
		dragon.runDistance = 25;
		dragon.animator2 = dragon.animator;
		dragon.forwardPoint = Common.Part("ForwardPoint", dragon.gameObject, 0, 6).transform;
		dragon.frostBeamParticlesTransform = Common.Part("FrostBeamParticles", dragon.gameObject, 0, 3).transform;
		for (int i = 0; i < 4; i++)
			Common.Part("Beam" + i, dragon.frostBeamParticlesTransform.gameObject, 0, i).AddComponent<ParticleSystem>();
		GameObject beam2 = Common.Part("FrostBeam", dragon.gameObject, 0, 4);
		beam2.AddComponent<PolygonCollider2D>().isTrigger = true;
		dragon.beamObject = beam2;
		WeakPoint(dragon, "WeakPoint", 80, 0, -1.5f);
		KingFish(spike);

		Legacy(spike);
	}

	// Leviathan: wakes where it lands, pulls the ship in, and fights with its eye beam, mouths, flaps and frost cannons.
	static void KingFish(GameObject spike) {
		CrystalKingFish king = Make<CrystalKingFish>("Leviathan", 1200, 2, 0);
		king.GetComponent<CircleCollider2D>().radius = 6;
		// a body 7.5 times as wide as the other bosses', ten times their mass
		king.GetComponent<Rigidbody2D>().mass = 500;
		king.usingPathfinding = true;
		// the fish gives each of its FishDamage spots (the cannons' and the eye's beams) this damage
		king.fishDamage = 10;
		king.circleDistance = 30;
		king.beamEndSize = new Vector2(1.4f, 30);
		Common.Part("PlayerPushToThisPoint", Common.Part("CrystalKingFish1", king.gameObject, 0, 0), 0, -12);
		king.eye = Common.Part("Eye", king.gameObject, 0, 8).AddComponent<SpriteRenderer>();
		king.eyeAnimator = king.eye.gameObject.AddComponent<Animator>();
		king.eyeLids = new[] { Common.Part("EyeLidTop", king.gameObject, 0, 8.5f).AddComponent<SpriteRenderer>(),
			Common.Part("EyeLidBottom", king.gameObject, 0, 7.5f).AddComponent<SpriteRenderer>() };
		king.mouth = Common.Part("Mouth", king.gameObject, 3, 10);
		king.mouthAnimator = king.mouth.AddComponent<Animator>();
		GameObject leftMouth = Common.Part("LeftMouth", king.gameObject, -3, 10);
		king.leftMouthAnimator = leftMouth.AddComponent<Animator>();
		king.mouthCollider = new Collider2D[] { Box(king.mouth, 3), Box(leftMouth, 3) };
		king.rightMouthProjectileController = Mouth(king.mouth, spike);
		king.leftMouthProjectileController = Mouth(leftMouth, spike);
		// the eye ball comes out of its socket to fire the blood beam; the harpoon pulls it further out
		CrystalKingWeakPoint eyeBall = KingWeakPoint(king, "EyeBall", 150, 0, 8);
		eyeBall.customWeakPointEffect = true;
		king.eyeBall = eyeBall.gameObject;
		king.eyeBallBeam = Common.Part("EyeBallBeam", eyeBall.gameObject, 0, -2);
		Box(king.eyeBallBeam, 1).gameObject.AddComponent<FishDamage>().damage = 20;
		king.rightEyePositions = new Transform[3];
		king.leftEyePositions = new Transform[3];
		for (int i = 0; i < 3; i++) {
			king.rightEyePositions[i] = Common.Part("RightEyePosition" + i, king.gameObject, 4 + 2 * i, 6).transform;
			king.leftEyePositions[i] = Common.Part("LeftEyePosition" + i, king.gameObject, -4 - 2 * i, 6).transform;
		}
		king.rightSideFlaps = new[] { Flap(king, "RightFlap", 6, 0, spike) };
		king.leftSideFlaps = new[] { Flap(king, "LeftFlap", -6, 0, spike) };
		king.rearSideFlaps = new[] { Flap(king, "RearFlap", 0, -8, spike) };
		king.rightSideCannons = new[] { Cannon(king, "RightCannon", 6, 3) };
		king.leftSideCannons = new[] { Cannon(king, "LeftCannon", -6, 3) };
		Common.Part("FrostShed", king.gameObject, 0, -9).AddComponent<KingFishFrostShed>();
		// where the ship is: beside the flaps and cannons of a side, behind the rear flap and frost shed, before a mouth
		Zone(king, "RightSideCollider", 10, 1, 8, 14).isRightSideCollider = true;
		Zone(king, "LeftSideCollider", -10, 1, 8, 14).isLeftSideCollider = true;
		Zone(king, "BackCollider", 0, -13, 12, 8).isBackCollider = true;
		Zone(king, "RightMouthCollider", 3.5f, 13, 7, 6).isRightMouthCollider = true;
		Zone(king, "LeftMouthCollider", -3.5f, 13, 7, 6).isLeftMouthCollider = true;
		KingWeakPoint(king, "RightFlesh", 100, 4, -3).rightSideFleshPoint = true;
		KingWeakPoint(king, "LeftFlesh", 100, -4, -3).leftSideFleshPoint = true;
		// the blood beam's particles, which the fish finds by name (BloodBeam sits in LaserFire, as the fish's code expects)
		string[] lasers = { "LaserCharge", "LaserWarning", "LaserSpurt", "LaserFire" };
		for (int i = 0; i < lasers.Length; i++)
			Common.Part(lasers[i] + "Particles", Common.Part(lasers[i], king.gameObject, 0, 8), 0, 0).AddComponent<ParticleSystem>();
		Common.Part("BloodBeam", king.transform.Find("LaserFire").gameObject, 0, 0).AddComponent<ParticleSystem>();
	}

	static CrystalKingFishMouthProjectiles Mouth(GameObject mouth, GameObject spike) {
		CrystalKingFishMouthProjectiles m = mouth.AddComponent<CrystalKingFishMouthProjectiles>();
		m.projectile = spike;
		return m;
	}

	static CrystalKingWeakPoint KingWeakPoint(CrystalKingFish king, string name, float health, float x, float y) {
		CrystalKingWeakPoint w = WeakPoint<CrystalKingWeakPoint>(king, name, health, x, y, king.gameObject);
		w.kingBodyParts = new SpriteRenderer[0];
		w.kingBodyMovementPartys = new SpriteRenderer[0];
		w.disableTheseObjectsOnDeath = new GameObject[0];
		w.newChildren = new Transform[0];
		return w;
	}

	// A trigger round the fish, width by height, that tells it when the ship is in it.
	static CrystalKingFishColliderNotifier Zone(CrystalKingFish king, string name, float x, float y, float width, float height) {
		GameObject go = Common.Part(name, king.gameObject, x, y);
		Box(go, 1).size = new Vector2(width, height);
		CrystalKingFishColliderNotifier zone = go.AddComponent<CrystalKingFishColliderNotifier>();
		zone.kingFish = king;
		return zone;
	}

	static CrystalKingFishFlap Flap(CrystalKingFish king, string name, float x, float y, GameObject spike) {
		CrystalKingFishFlap flap = KingWeakPoint(king, name, 60, x, y).gameObject.AddComponent<CrystalKingFishFlap>();
		flap.projectile = spike;
		flap.animator = flap.gameObject.AddComponent<Animator>();
		return flap;
	}

	// A frost cannon on the fish's side, facing out: a weak point with its mouth, beam collider and beam particles.
	static CrystalKingFishCannon Cannon(CrystalKingFish king, string name, float x, float y) {
		CrystalKingWeakPoint w = KingWeakPoint(king, name, 80, x, y);
		w.transform.localEulerAngles = new Vector3(0, 0, x > 0 ? -90 : 90);
		Common.Part("frostMouthCenter", w.gameObject, 0, 0).AddComponent<Animator>();
		Box(Common.Part("FiringCollider", w.gameObject, 0, 1), 1).gameObject.AddComponent<FishDamage>().damage = 10;
		GameObject particles = Common.Part("FrostBeamParticles", w.gameObject, 0, 0), charge = Common.Part("FrostBeamChargeParticles", w.gameObject, 0, 0);
		for (int i = 0; i < 3; i++) {
			Common.Part("Beam" + i, particles, 0, i).AddComponent<ParticleSystem>();
			Common.Part("Charge" + i, charge, 0, 0).AddComponent<ParticleSystem>();
		}
		return w.gameObject.AddComponent<CrystalKingFishCannon>();
	}

	// The older prototype AI (BaseAI/BigFishAI family): no scene holds them, they are registered as the other fish are.
	static void Legacy(GameObject spike) {
		GameObject crystal = Projectile<BaseProjectile>("CrystalShard", 5);
		crystal.AddComponent<Asteroid>();
		ChargerAI charger = Old<ChargerAI>("ChargerAI");
		charger.chaseAccel = charger.chargeWaitAccel = 4;
		charger.chaseMaxSpeed = 6;
		charger.chargeWaitMaxSpeed = 1;
		charger.chargeAccel = 20;
		charger.chargeMaxSpeed = 15;
		charger.chargeDelay = 1;
		charger.chargeLength = 1;
		charger.chargeCooldown = 2;
		charger.numPoints = 4;
		charger.radius = 6;
		Ship.Set(charger, "hornDamage", 10f);
		Ship.Set(charger, "hornKnockback", 600f);
		Trigger<IcePiercerHornDamage>("HornCollider", Common.Part("Head", charger.gameObject, 0, 1.2f), 0, 0.5f);
		ShooterAI shooter = Old<ShooterAI>("ShooterAI");
		shooter.chaseAccel = shooter.fleeAccel = 4;
		shooter.chaseMaxSpeed = shooter.fleeMaxSpeed = 5;
		shooter.shootTiming = 0.5f;
		shooter.shootCooldown = 1;
		shooter.closeRange = 4;
		shooter.farRange = 12;
		shooter.projectile = spike;
		shooter.anim.transitions["isAttacking"] = "Attack";
		TrailerAI trailer = Old<TrailerAI>("TrailerAI");
		trailer.initialRadius = 10;
		trailer.endRadius = 6;
		trailer.turnSpeed = 1;
		trailer.radiusSpeed = 1;
		trailer.crystal = crystal;
		trailer.crystalSpawnRate = 1;
		PufferAIOld puffer = Old<PufferAIOld>("PufferAIOld");
		puffer.minZigZagDist = 3;
		puffer.maxZigZagDist = 8;
		puffer.zigZagAccel = puffer.stopAccel = 4;
		puffer.zigZagMaxSpeed = 5;
		puffer.stopMaxSpeed = 0.5f;
		puffer.chargeTime = 0.3f;
		puffer.attackCooldown = 1;
		puffer.minPufferTime = 2;
		puffer.playerProxim = 5;
		puffer.spikes = spike;
		puffer.numSpikes = 8;
		puffer.spikeRadius = 1.5f;
		puffer.puffAnimTime = 0.5f;
		puffer.puffColliderRadius = 2;
		Ship.Set(puffer, "pufferBlowDamage", 8f);
		puffer.anim.transitions["isAttacking"] = "Puff";
		Trigger<PufferDamage>("PufferDamageCollider", puffer.gameObject, 0, 0);
		Common.Part("PufferBody", puffer.gameObject, 0, 0).AddComponent<CircleCollider2D>().radius = 0.8f;

		// a school of small fish swimming as boids under Enemies
		SmallFishAI small = Old<SmallFishAI>("SmallFishAI");
		small.health = small.maxHealth = 5;
		small.maxSpeed = 4;
		small.separationWeight = small.alignWeight = small.cohesionWeight = 1;
		small.desiredSeparation = 1.5f;
		small.neighborDistance = 5;
		small.maxAccel = 4;
		small.turnSpeed = 5;
		small.damage = 2;
		Trigger<FishDamage>("DamageCollider", small.gameObject, 0, 0);
		GameObject school = Engine.NewPrefab("SmallFishController");
		SmallFishController family = school.AddComponent<SmallFishController>();
		family.smallFish = small.gameObject;
		family.numSmallFish = 5;
		prefabs["SmallFishController"] = school;
		GameObject net = Engine.NewPrefab("NetAI");
		net.AddComponent<CircleCollider2D>().isTrigger = true;
		net.AddComponent<Rigidbody2D>().isKinematic = true;
		net.AddComponent<NetAI>();
		prefabs["NetAI"] = net;

		// the first Crystal boss: charges, wags its tail and fires; its stomach, ripped out twice, kills it
		CrystalBossOne boss = Old<CrystalBossOne>("CrystalBossOne");
		boss.health = boss.maxHealth = 100;
		boss.aggroRadius = 40;
		boss.chaseAccel = boss.chargeWaitAccel = 3;
		boss.chaseMaxSpeed = 6;
		boss.chargeWaitMaxSpeed = 1;
		boss.chargeAccel = 10;
		boss.chargeMaxSpeed = 12;
		boss.chargeCooldown = 2;
		boss.numPoints = 4;
		boss.radius = 8;
		boss.tailWagAcceleration = 3;
		boss.tailWagMaxSpeed = 4;
		boss.tailSwingLength = 3;
		boss.projectiles = new[] { spike, spike, spike, spike };
		boss.gameObject.AddComponent<AudioSource>();
		boss.bossRoar = new AudioClip();
		GameObject sprite = Common.Part("BossSprite", boss.gameObject, 0, 0);
		GameObject head = Common.Part("HeadTemp", sprite, 0, 3);
		Common.Part("FleshBody", head, 0, 0).AddComponent<CircleCollider2D>().enabled = false;
		for (int i = 1; i <= 4; i++)
			Common.Part("SpikeSpawnPoint" + i, sprite, i * 2 - 5, -2);
		Trigger<CrystalBossOneCollider>("BodyCollider", sprite, 0, 0);
		// its weak points count against a resting body of their own (a WeakPoint needs a BasePathFindingAI)
		GameObject rest = Common.Part("WeakPointBody", boss.gameObject, 0, 0);
		BasePathFindingAI body = rest.AddComponent<BasePathFindingAI>();
		body.enabled = false;
		body.currentHealth = body.maxHealth = 1000;
		boss.weakPoints = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			WeakPoint vein = WeakPoint(body, "Vein" + i, 20, i * 1.5f - 2.25f, -3, sprite);
			boss.weakPoints[i] = vein.gameObject;
			GameObject tube = Common.Part("Artery" + i, sprite, i * 1.5f - 2.25f, -2);
			tube.AddComponent<LineRenderer>();
			CrystalBossOneArteries artery = Common.Part("Tube", tube, 0, 0).AddComponent<CrystalBossOneArteries>();
			artery.gameObject.AddComponent<FollowTarget>();
			artery.weakPoint = vein.gameObject;
			CrystalBossFlesh flesh = Common.Part("Flesh" + i, head, i - 1.5f, 0).AddComponent<CrystalBossFlesh>();
			flesh.gameObject.AddComponent<SpriteRenderer>();
			flesh.weakPoint = vein;
		}
		CrystalBossOneStomach stomach = WeakPoint<CrystalBossOneStomach>(body, "Stomach", 40, 0, 0, sprite);
		stomach.gameObject.AddComponent<PolygonCollider2D>().isTrigger = true;
		stomach.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
		stomach.head = head;
		stomach.boss = boss;
		stomach.followTarget = new FollowTarget[0];
	}

	// A BaseAI fish: body, Animator, minimap icon; health and aggro set for a fight.
	static T Old<T>(string name) where T : BaseAI {
		GameObject fish = Engine.NewPrefab(name);
		fish.AddTag("NormalFish");
		fish.AddComponent<SpriteRenderer>();
		fish.AddComponent<Rigidbody2D>().gravityScale = 0;
		fish.AddComponent<CircleCollider2D>().radius = 0.8f;
		T ai = fish.AddComponent<T>();
		ai.health = ai.maxHealth = 30;
		ai.accel = 4;
		ai.maxSpeed = 5;
		ai.aggroRadius = 15;
		BigFishAI big = ai as BigFishAI;
		if (big != null) {
			big.wanderTurnRateMin = 1;
			big.wanderTurnRateMax = 2;
			big.wanderTurnSpeed = 1;
			big.wanderDistance = 3;
			big.proxim = 1;
		}
		ai.anim = fish.AddComponent<Animator>();
		GameObject icon = Common.Part("MiniMapIcon", fish, 0, 0);
		icon.AddComponent<SpriteRenderer>();
		ai.miniMapIcon = icon.transform;
		prefabs[name] = fish;
		return ai;
	}

	// The fish's head with its Horn, which hurts on contact.
	static FishDamage Horn(GameObject fish) {
		return Trigger<IcePiercerHornDamage>("Horn", Common.Part("IcecrusherHead", fish, 0, 1.2f), 0, 0.5f);
	}

	static T Trigger<T>(string name, GameObject parent, float x, float y) where T : Component {
		GameObject go = Common.Part(name, parent, x, y);
		CircleCollider2D c = go.AddComponent<CircleCollider2D>();
		c.isTrigger = true;
		c.radius = 0.6f;
		return go.AddComponent<T>();
	}

	static BoxCollider2D Box(GameObject go, float size) {
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		box.size = new Vector2(size, size);
		return box;
	}

	// A fish that fires projectile from its mouth.
	internal static void Shooter(BasePathFindingAI fish, GameObject projectile) {
		fish.projectiles = new GameObject[] { projectile };
		fish.projectileSpawnLocations = new Transform[] { Common.Part("Mouth", fish.gameObject, 0, 1).transform };
	}

	// An enemy bullet: a trigger that flies and hurts the player.
	internal static GameObject Projectile<T>(string name, float damage) where T : BaseProjectile {
		GameObject go = Engine.NewPrefab(name);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Rigidbody2D>().gravityScale = 0;
		Box(go, 0.5f);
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

	// "<name>Spawner" with FishSpawner of that weight, holding the fish "<name>" (weight 0: a boss, with no spawner).
	static T Make<T>(string name, float health, float speed, float weight = 1) where T : BasePathFindingAI {
		bool boss = weight == 0;
		GameObject spawner = boss ? null : Engine.NewPrefab(name + "Spawner");
		GameObject fish = boss ? Engine.NewPrefab(name) : Common.Part(name, spawner, 0, 0);
		fish.AddTag("NormalFish");
		fish.AddComponent<SpriteRenderer>();
		Rigidbody2D body = fish.AddComponent<Rigidbody2D>();
		body.gravityScale = 0;
		body.drag = 1;
		// the body is a trigger: the fish's own OnTriggerEnter2D hurts the ship it touches
		CircleCollider2D round = fish.AddComponent<CircleCollider2D>();
		round.isTrigger = true;
		round.radius = 0.8f;
		T ai = fish.AddComponent<T>();
		ai.maxHealth = ai.currentHealth = health;
		ai.maxSpeed = speed;
		ai.nonPathfindingMaxSpeed = speed;
		ai.animator = fish.AddComponent<Animator>();
		GameObject icon = Common.Part("MiniMapIcon", fish, 0, 0);
		icon.AddComponent<SpriteRenderer>();
		ai.miniMapIcon = icon.transform;
		ai.fishEyes = new SpriteRenderer[0];
		ai.projectiles = new GameObject[0];
		ai.projectileSpawnLocations = new Transform[0];
		if (boss) {
			fish.AddTag("Boss");
			ai.isBoss = true;
			// as heavy as its size, so a spear's knock-back (300) nudges it instead of launching it
			body.mass = 50;
			ai.bossBounty = 3000;
			prefabs[name] = fish;
			return ai;
		}
		FishSpawner fs = spawner.AddComponent<FishSpawner>();
		fs.childFish = fish;
		fs.spawnWeight = weight;
		prefabs[name] = spawner;
		return ai;
	}

	static WeakPoint WeakPoint(BasePathFindingAI fish, string name, float health, float x, float y, GameObject parent = null) {
		return WeakPoint<WeakPoint>(fish, name, health, x, y, parent ?? fish.gameObject);
	}

	internal static T WeakPoint<T>(BasePathFindingAI fish, string name, float health, float x, float y, GameObject parent) where T : WeakPoint {
		GameObject go = Common.Part(name, parent, x, y);
		go.AddTag("WeakPoint");
		go.AddComponent<SpriteRenderer>();
		CircleCollider2D c = go.AddComponent<CircleCollider2D>();
		c.isTrigger = true;
		c.radius = 0.5f;
		T w = go.AddComponent<T>();
		w.health = w.maxHealth = health;
		w.baseAI = fish;
		w.weakPointWeight = 0.8f;
		w.weakPointDamage = 10;
		w.damageText = Items.Get("Utility/DamageText");
		w.childrenWeakPoints = new Transform[0];
		return w;
	}
}
