/*
 * Builds the parts every level scene shares, in two stages. Register makes the prefabs once: the
 * spear and harpoon projectiles, the debris and particle effects, and the rune effects, several of
 * which it files under Resources paths so they can be loaded by name. Build then assembles a scene
 * around them: the camera, the player ship, the arrival and exit stations, four border walls, the
 * rune manager and the HUD canvas, which it returns for the caller to add to. BuildPlayer reads
 * the static prefab fields that Register fills, so Register has to run before any Build. Set
 * writes private serialized fields by reflection.
 */
using UnityEngine;
using UnityEngine.UI;

// What the Tutorial and every biome scene share: the player's ship with its spear and harpoon, the camera, the arrival
// station, the rune manager, the HUD on the GameCanvas (with the inventory) and the bay-door Loader.
static class Ship {
	/// <summary>
	/// Filled by Register; BuildPlayer hands both to the SpearManager.
	/// </summary>
	public static GameObject spear, harpoon;
	/// <summary>
	/// Set once by Register and reused by several objects: particles is the explosion's particle
	/// prefab and also the player's poison, frost and stun effect.
	/// </summary>
	static GameObject crystalDebris, desertDebris, emptyObject, particles;

	// The prefabs the ship's scripts instantiate or load.
	public static void Register() {
		// Runs before the Items.Get lookups of the damage-text prefab further down.
		Items.Register();
		// A bare prefab that the harpoon receives as its emptyObject.
		emptyObject = Engine.NewPrefab("EmptyGameObject");
		particles = Effect("Particles");
		crystalDebris = Effect("CrystalDestructible");
		desertDebris = Effect("DesertDestructible");

		spear = Engine.NewPrefab("Spear");
		spear.AddComponent<SpriteRenderer>();
		// The 0.3 by 2 trigger box starts disabled; Trigger returns the collider, which lets the
		// flag be set in the same statement.
		Trigger(spear.AddComponent<BoxCollider2D>(), new Vector2(0.3f, 2f)).enabled = false;
		// Zero gravity scale, so the spear is not pulled down while it flies for its timeToDeath
		// of 3.
		spear.AddComponent<Rigidbody2D>().gravityScale = 0;
		SpearProjectile s = spear.AddComponent<SpearProjectile>();
		s.damage = 10;
		s.speed = 30;
		s.timeToDeath = 3;
		s.knockBack = 300;
		s.deathFadeSpeed = 1;

		harpoon = Engine.NewPrefab("Harpoon");
		harpoon.AddComponent<SpriteRenderer>();
		harpoon.AddComponent<AudioSource>();
		Trigger(harpoon.AddComponent<BoxCollider2D>(), new Vector2(0.3f, 2f)).enabled = false;
		harpoon.AddComponent<Rigidbody2D>().gravityScale = 0;
		harpoon.AddComponent<HarpoonLaunchParticlesController>();
		HarpoonProjectile h = harpoon.AddComponent<HarpoonProjectile>();
		h.speed = 25;
		h.timeToDeath = 3;
		h.damageText = Items.Get("Utility/DamageText");
		h.emptyObject = emptyObject;
		h.spawnDestructible = crystalDebris;
		h.spearHitFlesh = new AudioClip[] { new AudioClip() };
		h.spearHitHardSurface = new AudioClip[] { new AudioClip() };
		// HarpoonHead and Wake are children of the harpoon prefab, so every harpoon instance
		// carries them along.
		Prefab("HarpoonHead", harpoon).AddComponent<SpriteRenderer>();
		Prefab("Wake", harpoon);

		GameObject frost = Engine.NewPrefab("PlayerFrost");
		frost.AddComponent<IceTrailDamage>();
		Circle(frost, 0.5f);
		// Filed under a Resources path rather than held in a field, so it is reached by name.
		Resources.Register("PlayerFrost", frost);
		GameObject guardian = Effect("GuardianParticlesLoad");
		guardian.AddComponent<GuardianParticles>();
		Resources.Register("ParticleEffects/ShipRunes/GuardianParticlesLoad", guardian);

		// the burst of a fire rune's spear, a bomb or a ship fireball: burns the fish it reaches
		GameObject explosion = Engine.NewPrefab("FireExplosion");
		// The trigger circle of radius 1 is how far the burst reaches.
		Circle(explosion, 1);
		FireRuneExplosion fire = explosion.AddComponent<FireRuneExplosion>();
		fire.explosionPrefab = particles;
		fire.damageText = Items.Get("Utility/DamageText");
		Resources.Register("ExplosionPrefabs/FireExplosion", explosion);
		// the fireball ship runes: a fireball circles out from the ship and bursts on the first fish it touches
		GameObject fireballs = Engine.NewPrefab("FireballSpawnerPlayer");
		FireEnchantedBehavior circling = fireballs.AddComponent<FireEnchantedBehavior>();
		circling.isPlayer = true;
		circling.fireball = Engine.NewPrefab("PlayerFireball");
		circling.fireball.AddComponent<SpriteRenderer>();
		GameObject burn = Prefab("FireballDamage", circling.fireball);
		Circle(burn, 0.5f);
		// The fireball's damage child shares the explosion's damage-text prefab.
		burn.AddComponent<ExplosionDamagePlayer>().damageText = fire.damageText;
		burn.AddComponent<SpawnExplosionPlayer>();
		Resources.Register("FireballSpawnerPlayer", fireballs);
		// the flame-trail rune: the burning head that follows the spear and the flames it leaves behind
		GameObject head = Engine.NewPrefab("FlameTrailHead");
		head.AddComponent<ParticleSystem>();
		head.AddComponent<FlameTrail>();
		Resources.Register("ParticleEffects/SpearRunes/FlameTrailHeadLoad", head);
		GameObject flame = Engine.NewPrefab("FlameTrail");
		flame.AddComponent<ParticleSystem>();
		flame.AddComponent<FlameTrail>();
		flame.AddComponent<FlameTrailLife>();
		Resources.Register("ParticleEffects/SpearRunes/FlameTrailLoad", flame);
		// the heat-seeker rune's lock-on circle around the aim
		GameObject lockOn = Engine.NewPrefab("HeatSeekerRadius");
		// A trigger of radius 5; the kinematic Rigidbody2D lets it report trigger contacts without
		// physics forces moving it.
		Circle(lockOn, 5);
		lockOn.AddComponent<Rigidbody2D>().isKinematic = true;
		lockOn.AddComponent<HeatSeekerLockon>();
		Resources.Register("HeatSeekerRadius", lockOn);
		// Mjolnir's lightning: strikes every fish on the screen around the camera
		GameObject lightning = Engine.NewPrefab("MjolnirEffect");
		// The 26 by 14 box matches the height of the camera view set in Build, where orthographic
		// size 7 gives a view 14 units tall.
		Trigger(lightning.AddComponent<BoxCollider2D>(), new Vector2(26, 14));
		lightning.AddComponent<MjolnirBehavior>().damageText = fire.damageText;
		Resources.Register("MjolnirEffect", lightning);
	}

	// A prefab child of parent.
	static GameObject Prefab(string name, GameObject parent) {
		GameObject go = Engine.NewPrefab(name);
		// SetParent with false keeps the child's local transform, so it keeps its local placement
		// relative to the parent instead of keeping its world position.
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	// A particle effect that goes away by itself.
	static GameObject Effect(string name) {
		GameObject go = Engine.NewPrefab(name);
		go.AddComponent<ParticleSystem>();
		go.AddComponent<DestroyOnTime>();
		return go;
	}

	/// <summary>
	/// Makes any 2D collider a trigger, but gives it a size only when it is a BoxCollider2D; other
	/// collider types keep their own shape. It returns the same collider so callers can chain a
	/// setting such as enabled.
	/// </summary>
	static Collider2D Trigger(Collider2D c, Vector2 size) {
		c.isTrigger = true;
		if (c is BoxCollider2D)
			((BoxCollider2D)c).size = size;
		return c;
	}

	/// <summary>
	/// Adds a trigger CircleCollider2D of the given radius; unlike Trigger it returns nothing.
	/// </summary>
	static void Circle(GameObject go, float radius) {
		CircleCollider2D c = go.AddComponent<CircleCollider2D>();
		c.isTrigger = true;
		c.radius = radius;
	}

	// Builds the shared objects of a level scene; returns the GameCanvas.
	public static Transform Build(bool isBiomeLevel) {
		// The background's transform becomes the parent of both stations below.
		Transform background = Common.Make("BackgroundController", null, false).transform;
		GameObject centre = Common.Make("MapCentralPoint", null, false);

		GameObject camera = Common.MainCamera();
		// At z -10 the camera looks toward the play plane at z 0; orthographic size 7 makes the
		// view 14 units tall.
		camera.transform.position = new Vector3(0, 0, -10);
		camera.GetComponent<Camera>().orthographicSize = 7;
		camera.AddTag("MainCamera");
		camera.AddComponent<CameraFX>();
		SmoothCameraFollow follow = camera.AddComponent<SmoothCameraFollow>();
		follow.dampTime = 0.15f;
		follow.maxDistance = 5;
		follow.clampDistance = 5;

		GameObject player = BuildPlayer();
		Common.Make("MiniMapSystem", null, false);
		// the points around the ship the fish swim to
		Common.At("FrontLocation1", player.transform, 0, 8);
		Common.At("FrontLocation2", player.transform, 8, 0);
		Common.At("FrontLocation3", player.transform, 0, -8);
		Common.At("FrontLocation4", player.transform, -8, 0);

		// the arrival: the station flies the docked ship in, slows down and lets go of it
		GameObject station = Common.Make("HyperdriveStation", background, false);
		// The arrival station sits 20 units left of the centre; the exit station is placed 30
		// units below it.
		station.transform.position = new Vector3(-20, 0, 0);
		Common.At("DockTarget", station.transform);
		HyperdriveStationEnter enter = Common.At("HyperdriveStationEnter", station.transform).AddComponent<HyperdriveStationEnter>();
		enter.leftRocket = Rocket("LeftRocket", station.transform, 1.5f);
		enter.rightRocket = Rocket("RightRocket", station.transform, -1.5f);
		enter.maxSpeed = 10;
		enter.currentSpeed = 8;
		enter.deceleration = 4;
		enter.hyperdriveTime = 3;

		// the way out: flying into the exit station docks the ship, which then jumps back to the Map
		GameObject exitStation = Common.Make("ExitStation", background, false);
		exitStation.transform.position = new Vector3(0, -30, 0);
		GameObject exitDock = Common.At("HyperdriveStationExit", exitStation.transform);
		// The 6 by 6 trigger on the exit dock is the area the ship flies into to leave.
		Trigger(exitDock.AddComponent<BoxCollider2D>(), new Vector2(6, 6));
		Common.At("DockTarget", exitDock.transform);
		HyperdriveStationExit exit = exitDock.AddComponent<HyperdriveStationExit>();
		exit.leftRocket = Rocket("LeftRocket", exitStation.transform, 1.5f);
		exit.rightRocket = Rocket("RightRocket", exitStation.transform, -1.5f);
		exit.dockTime = 1.5f;
		exit.hyperdriveTime = 3;
		exit.maxSpeed = 20;
		exit.acceleration = 10;

		// the arena's edge: past 95 units from the centre these walls push the ship back in
		for (int i = 0; i < 4; i++) {
			// For i from 0 to 3 the walls sit at (100,0), (-100,0), (0,100) and (0,-100). The
			// first two are upright 10 by 210 boxes and the other two lie flat as 210 by 10 boxes,
			// so each inner edge is 95 from the centre and the walls overlap at the corners.
			GameObject line = Common.At("BorderLine" + i, null, i < 2 ? (i == 0 ? 100 : -100) : 0, i < 2 ? 0 : (i == 2 ? 100 : -100));
			line.AddTag("BorderLine");
			Trigger(line.AddComponent<BoxCollider2D>(), i < 2 ? new Vector2(10, 210) : new Vector2(210, 10));
			BorderlineController border = line.AddComponent<BorderlineController>();
			border.centralPoint = centre;
			border.forceAmount = -10;
		}

		GameObject charge = Common.Make("HarpoonCharge", null, false);
		HarpoonChargeParticlesController hc = charge.AddComponent<HarpoonChargeParticlesController>();
		// The chained assignment gives all four particle fields the same empty array.
		hc.ChargingLowParticles = hc.ChargingMedParticles = hc.ChargingHighParticles = hc.Fire = new GameObject[0];
		Common.At("InnerSmoke", charge.transform).AddComponent<ParticleEmitter>();
		Common.At("OuterSmoke", charge.transform).AddComponent<ParticleEmitter>();

		GameObject runes = Common.Make("Runes", null, false);
		runes.AddTag("RuneManager");
		runes.AddComponent<EmptyRune>();

		// InventoryCanvas makes the GameCanvas; the cursor setup below reads its Inventory
		// component, so the canvas must carry one.
		Transform canvas = MapScene.InventoryCanvas("GameCanvas").transform;
		// Mjolnir's damage numbers go onto a canvas named Canvas
		Common.Canvas();
		// Made only if no object of that name exists yet, so a later Build does not add a second
		// cursor; QuitGame is guarded the same way.
		if (GameObject.Find("ControllerCursor") == null) {
			GameObject cursor = Common.Make("ControllerCursor", canvas);
			cursor.AddComponent<Image>();
			cursor.AddComponent<ControllerCursor>().mouseCursor = canvas.GetComponent<Inventory>().mouseCursor;
		}
		if (GameObject.Find("QuitGame") == null)
			Common.QuitGame(canvas);
		GameObject instructions = Common.Make("Instructions", canvas);
		instructions.AddComponent<Text>();
		Common.Make("InstructionsImage", instructions.transform).AddComponent<Image>();
		BuildHud(canvas);
		canvas.gameObject.AddComponent<ConsumableController>();
		// The Loader is added last, after the HUD and ConsumableController are on the canvas; the
		// tutorial calls Build with true, so it passes isBiomeLevel as true here.
		Common.Loader(canvas, false, isBiomeLevel);
		return canvas;
	}

	static GameObject Rocket(string name, Transform station, float y) {
		// The rockets sit at y 1.5 and -1.5 on their station, one on each side of the DockTarget
		// at the station's origin.
		GameObject rocket = Common.At(name, station, 0, y);
		GameObject body = Common.At("Body", rocket.transform);
		body.AddComponent<Animator>();
		body.AddComponent<BoxCollider2D>();
		body.AddComponent<ParticleSystem>();
		// the exit's rockets close around the ship and start thrusting
		body.GetComponent<Animator>().transitions["canClose"] = "Thrusting";
		return rocket;
	}

	static GameObject BuildPlayer() {
		GameObject player = Common.Make("Player", null, false);
		// Sets both the built-in tag and the AddTag tag, so lookups of either kind find the ship.
		player.tag = "Player";
		player.AddTag("Player");
		Rigidbody2D body = player.AddComponent<Rigidbody2D>();
		body.gravityScale = 0;
		body.drag = 0.5f;
		// Frozen rotation keeps collisions from spinning the body.
		body.freezeRotation = true;
		player.AddComponent<PolygonCollider2D>();
		player.AddComponent<SpriteRenderer>();
		player.AddComponent<PlayerAlphaChangeDamage>();

		Transform torso = Common.At("Torso", player.transform).transform;
		torso.gameObject.AddComponent<SpriteRenderer>();
		Animator animator = torso.gameObject.AddComponent<Animator>();
		animator.Play("New State");
		// The chain runs Torso, Body, ArmRight1 (0.5 across), ArmRight2 (0.5 up); the spear throw
		// point sits another 0.5 up on the second arm segment.
		Transform arm = Common.At("ArmRight2", Common.At("ArmRight1", Common.At("Body", torso).transform, 0.5f, 0).transform, 0, 0.5f).transform;
		Common.At("SpearThrowPoint", arm, 0, 0.5f);
		Common.At("ForwardAimPoint", torso, 0, 3);
		Common.At("PlayerForwardAimPoint", torso, 0, 6);
		GameObject thrusters = Common.At("Thrusters", player.transform, 0, -1);
		ThrusterParticlesController tp = thrusters.AddComponent<ThrusterParticlesController>();
		tp.NormalThrusterParticles = tp.BoostLowParticles = tp.BoostMedParticles = tp.BoostHighParticles = new GameObject[0];
		Common.At("Blood", player.transform).AddComponent<BloodParticlesController>();
		Trigger(Common.At("BoostColliderSprite", player.transform, 0, 1).AddComponent<BoxCollider2D>(), new Vector2(1.5f, 1.5f));
		Common.At("ForwardPoint", player.transform, 0, 2);
		// pulls in credits, keys, runes and items near the ship
		GameObject vacuum = Common.At("Vacuum", player.transform);
		Circle(vacuum, 6);
		Vacuum v = vacuum.AddComponent<Vacuum>();
		// Only objects with one of these five tags are pulled in, at a suction power of 300, by
		// the radius-6 circle.
		v.targetTags = new string[] { "Credit", "WeaponRune", "BoatRune", "Consumables", "HealthIncrease" };
		v.suctionPower = 300;
		GameObject rope = Common.At("RopeLauncher", player.transform, 0, 0.5f);
		rope.AddComponent<FollowTarget>();
		rope.AddComponent<LineRenderer>().enabled = false;

		PlayerController pc = player.AddComponent<PlayerController>();
		pc.levelOver = false;
		pc.acceleration = 20;
		pc.maxSpeed = 8;
		pc.boostCooldown = 5;
		// Health and maxHealth are both 100, which matches the HUD health slider's maxValue of
		// 100.
		pc.health = pc.maxHealth = 100;
		pc.harpoonTension = 2;
		pc.recieveDamageInvulnerabilityTimer = 2;
		// Four empty ship-rune slots; the SpearManager below also gets four spear-rune slots.
		pc.shipRunes = new BaseShipRune[4];
		pc.crystalDestructible = crystalDebris;
		pc.desertDestructible = desertDebris;
		pc.jungleDestructible = crystalDebris;
		pc.poisonParticles = pc.frostParticles = pc.stunParticles = particles;
		// These fields are private in PlayerController, so Set writes them by reflection. The f
		// suffix matters here, because SetValue rejects a value whose type does not fit the field.
		Set(pc, "decceleration", 10f);
		Set(pc, "brakeDrag", 2f);
		Set(pc, "turnSpeed", 6f);
		Set(pc, "boostAcceleration", 40f);
		// The three boost tiers have acceleration and top speed of 40/14, 50/18 and 60/24, against
		// 20/8 without boost.
		Set(pc, "boostMaxSpeed", 14f);
		Set(pc, "boost2Acceleration", 50f);
		Set(pc, "boost2MaxSpeed", 18f);
		Set(pc, "boost3Acceleration", 60f);
		Set(pc, "boost3MaxSpeed", 24f);

		SpearManager sm = player.AddComponent<SpearManager>();
		sm.rune = new BaseRune[4];
		sm.spear = spear;
		sm.harpoon = harpoon;
		// The spear is released at 0.25 seconds with a 0.5 second cooldown, the same as the attack
		// clip length set just below.
		sm.spearReleaseTimer = 0.25f;
		sm.spearCooldownTimer = 0.5f;
		sm.spearAnimator = animator;
		sm.spearAttack = new AnimationClip();
		sm.spearAttack.length = 0.5f;
		return player;
	}

	// The HUD: health, boost charges, credits, keys, the targeted enemy's health, debug stats, the control overlay and the
	// warning shown when the ship strays too far.
	static void BuildHud(Transform canvas) {
		GameObject health = Common.Make("HUDHealth", canvas);
		HUDHealth hud = health.AddComponent<HUDHealth>();
		GameObject slider = Common.Make("HealthSlider", health.transform);
		slider.AddComponent<Slider>().maxValue = 100;
		hud.healthBarFill = Common.Make("Fill", slider.transform).AddComponent<Image>();
		hud.healthBarText = Common.Text("HealthText", health.transform, "100");

		GameObject boost = Common.Make("HUDBoost", canvas);
		boost.AddComponent<HUDBoost>();
		// i runs from 1 to 3, making BoostCharge1 to BoostCharge3, one charge bar per boost tier.
		for (int i = 1; i <= 3; i++) {
			GameObject charge = Common.Make("BoostCharge" + i, boost.transform);
			charge.AddComponent<Slider>();
			Common.Make("Fill", charge.transform).AddComponent<Image>();
		}
		Common.Make("BoostCoolDown", boost.transform).AddComponent<Image>();

		Common.Text("HUDCredits", canvas, "0").gameObject.AddComponent<HUDCreditsText>();
		Common.Text("HUDKeys", canvas, "0").gameObject.AddComponent<HUDKeys>();
		Common.Text("Stats", canvas, "").gameObject.AddComponent<Stats>();
		GameObject enemy = Common.Make("HUDEnemyHealth", canvas);
		enemy.AddComponent<HUDEnemyHealth>();
		GameObject enemySlider = Common.Make("EnemyHealthSlider", enemy.transform);
		enemySlider.AddComponent<Slider>();
		Common.Text("EnemyName", enemySlider.transform, "");
		GameObject controls = Common.Make("InGameControls", canvas);
		InGameControls overlay = controls.AddComponent<InGameControls>();
		// pointing at the controls icon shows the overlay, leaving it hides it
		controls.AddComponent<Image>();
		UnityEngine.EventSystems.EventTrigger hover = controls.AddComponent<UnityEngine.EventSystems.EventTrigger>();
		string[] handlers = { "showControls", "hideControls" };
		for (int i = 0; i < 2; i++) {
			UnityEngine.EventSystems.EventTrigger.Entry entry = new UnityEngine.EventSystems.EventTrigger.Entry();
			// Casting 0 and 1 gives EventTriggerType.PointerEnter and PointerExit, so entry 0
			// calls showControls and entry 1 calls hideControls.
			entry.eventID = (UnityEngine.EventSystems.EventTriggerType)i;
			entry.callback.AddPersistentListener(overlay, handlers[i]);
			hover.triggers.Add(entry);
		}
		Common.Text("Controls", controls.transform, "Vertical: thrust / mouse: aim / Shoot: spear / ShootHarpoon: harpoon / Boost: boost / q, e: belt items / Inventory: inventory / Escape: menu").gameObject.SetActive(false);
		GameObject warning = Common.Make("WarningTooFar", canvas);
		warning.AddComponent<Image>();
		WarningTooFar w = warning.AddComponent<WarningTooFar>();
		// The warning distance of 120 lies beyond the border walls at 100.
		w.warningDistance = 120;
		w.warningTimeSecs = 5;
	}

	// An inspector value the class keeps private ([SerializeField]).
	public static void Set(Object target, string field, object value) {
		System.Type t = target.GetType();
		System.Reflection.FieldInfo f = null;
		// Walks from the target's type up through its base types until one of them declares the
		// field, because GetField with NonPublic does not return private fields declared on a base
		// class. The field must exist somewhere in that chain.
		for (; f == null && t != null; t = t.BaseType)
			f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		f.SetValue(target, value);
	}
}
