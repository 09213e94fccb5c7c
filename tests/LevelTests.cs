/*
 * Drives the Crystal biome scene through the Play harness and asserts on what it generates and how
 * it reacts. Each test sets a fixed Random seed before loading so that rock fields, chests and
 * fish come out the same every run, then scripts input and waits. After that it reads scene
 * objects and static state such as ScoreManager, Global and Time.timeScale. The helpers Hunt, Fly,
 * Drop, Meet and Kill build up the player's actions, and most tests start with Hunt so that the
 * arrival has finished. Global and ScoreManager are static, so a test that changes them leaves
 * them changed for whatever runs next.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// The hunt's level: its rock field, loot, chests, the end of the hunt, the HUD, the sonar, the camera and the sounds.
public class LevelTests {
	// A Crystal hunt after the arrival (the station has let go of the ship, the sonar sweeps).
	static PlayerController Hunt(int seed) {
		// The seed must be set before Play.Fresh, because generation runs as the scene starts; set
		// afterwards, the layout would differ and the seeded counts asserted below would no longer
		// hold.
		Random.seed = seed;
		Play.Fresh("CrystalBiome");
		Play.Input("wait 9");
		return GameObject.Find("Player").GetComponent<PlayerController>();
	}

	// The ship is flown to a spot.
	static void Fly(Vector3 to) {
		// Setting the transform moves the ship at once without thrust, so the Rigidbody2D velocity
		// is left as it was.
		GameObject.Find("Player").transform.position = to;
	}

	// An item falls next to the ship, as from a fish or a chest, and the vacuum has a second to pull it in.
	static void Drop(string item) {
		// The item appears two units across and one up rather than on the ship, so it reaches the
		// ship through the vacuum's pull, and the one-second wait gives the pull time to land.
		Object.Instantiate(Items.Get(item), GameObject.Find("Player").transform.position + new Vector3(2, 1, 0), Quaternion.identity);
		Play.Input("wait 1");
	}

	// A fish (no minnow, no boss) woken by the ship flying into its zone.
	static BasePathFindingAI Meet(Vector3 offset) {
		// The fish is whichever one FindObjectsOfType lists first, and First throws if the seed
		// produced no ordinary fish.
		BasePathFindingAI fish = Object.FindObjectsOfType<BasePathFindingAI>().First(f => !f.isMinnow && !f.isBoss);
		Fly(fish.transform.position + offset);
		Play.Input("wait 1");
		return fish;
	}

	// What a spear or the harpoon does to a fish, with all the health it has left.
	static void Kill(BasePathFindingAI fish) {
		// Dealing exactly currentHealth as damage brings health to zero whatever the fish's size.
		fish.RecieveDamage(fish.currentHealth, fish.gameObject, null);
	}

	// Each piece hangs under the piece it is joined to, a piece's width (6) away, and no two overlap (5.8 wide);
	// returns the number of fields (their first pieces).
	static int Fields(Component[] pieces) {
		foreach (Component p in pieces) {
			if (p.transform.parent != null)
				Assert.Equal(6f, Vector2.Distance(p.transform.parent.position, p.transform.position), 2);
			// Every pair is checked twice, once from each side; 5.8 leaves slack under the 6 of a
			// joint, so joined neighbours pass while overlapping pieces fail.
			Assert.All(pieces.Where(q => q != p), q => Assert.True(Vector2.Distance(p.transform.position, q.transform.position) >= 5.8f));
		}
		// A piece with no parent is the first piece of a field, so counting roots counts fields.
		return pieces.Count(p => p.transform.parent == null);
	}

	[Fact]
	public void RockFieldIsJoinedPiecesWithoutOverlapsAndGrowsWhereTheShipNearsItsEdge() {
		Random.seed = 2;
		Play.Fresh("CrystalBiome");
		Play.Input("wait 3");
		ResetProceduralStructure[] field = Object.FindObjectsOfType<ResetProceduralStructure>();
		Assert.Equal(4, Fields(field));
		// The bounds are 8 and 4 * 3 * 2 + 4 = 28 pieces across the 4 fields.
		Assert.InRange(field.Length, 8, 4 * 3 * 2 + 4);
		// Scaling by 0.8 stops the ship short of the edge marker along the line from the origin: a
		// marker at (100, 0) puts the ship at (80, 0).
		Fly(GameObject.Find("FieldEdge0").transform.position * 0.8f);
		Play.Input("wait 6");
		ResetProceduralStructure[] grown = Object.FindObjectsOfType<ResetProceduralStructure>();
		Assert.True(grown.Length > field.Length);
		// Growing adds exactly one new field to the 4 already there, so the count is 5.
		Assert.Equal(5, Fields(grown));
	}

	// A new piece's node is turned against the node it joins by the angle for their two sides: Top and Left, 45 degrees.
	[Fact]
	public void APieceJoinedToTheTopNodeByItsLeftNodeTurnsThatNodeByTheirAngle() {
		Random.seed = 2;
		Play.Fresh("CrystalBiome");
		bool turned = false;
		// The search runs for at most 60 steps of 0.02 s, about 1.2 s of play, and stops as soon
		// as one turned joint is seen.
		for (int i = 0; i < 60 && !turned; i++) {
			Play.Input("wait 0.02");
			foreach (ResetProceduralStructure piece in Object.FindObjectsOfType<ResetProceduralStructure>()) {
				// Root pieces have no parent, so they get a null top and are skipped.
				Transform top = piece.transform.parent == null ? null : piece.transform.parent.Find("Top"), left = piece.transform.Find("Left");
				// A joined pair is found by its Left and Top nodes lying within 0.01 of each
				// other. Repeat(diff - 45 + 1, 360) - 1 maps an angle within a degree of 45 to
				// within a degree of 0 without wrapping: 44.95 gives Repeat(0.95) - 1 = -0.05 and
				// 405 gives Repeat(361) - 1 = 0, both under 0.1.
				if (top != null && Vector2.Distance(top.position, left.position) < 0.01f)
					turned |= Mathf.Abs(Mathf.Repeat(left.eulerAngles.z - top.eulerAngles.z - 45 + 1, 360) - 1) < 0.1f;
			}
		}
		Assert.True(turned);
	}

	[Fact]
	public void BackgroundPiecesGrowBeyondTheEdgeTheShipNearsJoinedWithoutOverlapsAndStopColliding() {
		Random.seed = 8;
		Play.Fresh("CrystalBiome");
		Play.Input("wait 3");
		// Background pieces only appear once the ship nears an edge, so none exist after the first
		// three seconds.
		Assert.Empty(Object.FindObjectsOfType<ResetProceduralStructureInBackground>());
		Fly(GameObject.Find("FieldEdge0").transform.position * 0.8f);
		Play.Input("wait 4");
		ResetProceduralStructureInBackground[] pieces = Object.FindObjectsOfType<ResetProceduralStructureInBackground>();
		Assert.Equal(1, Fields(pieces));
		Assert.True(pieces.Length > 1);
		// The pieces start tagged and colliding, and the next check shows their colliders switched
		// off after eight more seconds.
		Assert.All(pieces, p => Assert.True(p.gameObject.HasTag("BackgroundStructure") && p.GetComponent<Collider2D>().enabled));
		Play.Input("wait 8");
		Assert.All(pieces, p => Assert.False(p.GetComponent<Collider2D>().enabled));
	}

	[Fact]
	public void KilledFishDropCreditsThatTheVacuumPullsIn() {
		PlayerController ship = Hunt(2);
		Kill(Meet(new Vector3(2, 0, 0)));
		Play.Input("wait 3");
		Assert.True(ship.credits > 0);
		// Credits come in tens, as the two drops worth 20 show further down, so any kill leaves a
		// multiple of 10.
		Assert.Equal(0, ship.credits % 10);
		// No Credit objects left in the scene means every dropped credit was pulled in.
		Assert.Empty(Object.FindObjectsOfType<Credit>());
	}

	[Fact]
	public void PickupsGoToTheFirstFreeSlotCreditsAndKeysAddUpAndHealthOrbsRaiseMaxHealth() {
		PlayerController ship = Hunt(1);
		Inventory inventory = GameObject.Find("GameCanvas").GetComponent<Inventory>();
		// Five drops more than fill the spear, so besides every spear slot holding one, at least
		// one rune lands in bag slot 0.
		for (int i = 0; i < 5; i++)
			Drop("ItemPrefab/SpearRunes/DamageRune1");
		Assert.All(ship.GetComponent<SpearManager>().rune, r => Assert.IsType<DamageRune1>(r));
		Assert.True(inventory.inventoryArray[0].HasTag("Full"));
		Assert.IsType<DamageRune1>(inventory.inventoryArray[0].transform.GetChild(0).GetComponent<BasePickup>());
		Drop("ItemPrefab/ShipRunes/SpeedRune1");
		Assert.IsType<SpeedRune1>(ship.shipRunes[3]);
		// each pickup is taken once, whichever physics step of a frame takes it
		for (int i = 0; i < 2; i++) {
			// The bomb is spawned right on the ship, so it is picked up at once; if one bomb were
			// taken twice, beltOne[1] would no longer be null.
			Object.Instantiate(Items.Get("ItemPrefab/Consumables/Bombs1"), ship.transform.position, Quaternion.identity);
			Play.Input("wait 0.1");
		}
		Assert.IsType<Bombs1>(inventory.beltOne[0].GetComponent<BaseConsumable>());
		Assert.IsType<Bombs1>(inventory.beltTwo[0].GetComponent<BaseConsumable>());
		Assert.Null(inventory.beltOne[1]);

		Drop("Credit");
		Drop("Credit");
		Drop("ItemPrefab/Chest Key");
		Drop("ItemPrefab/Chest Key");
		// 20 is two credits at 10 each, and the two keys add 1 each.
		Assert.Equal(20f, ship.credits);
		Assert.Equal(2, ship.keys);
		Drop("IncreaseMaxHealth2");
		// The orb raises maximum health from the starting 100 to 120.
		Assert.Equal(120f, ship.maxHealth);
	}

	[Fact]
	public void ThreeToSixChestsAKeyOpensOneAndItSpillsItsLoot() {
		PlayerController ship = Hunt(4);
		TreasureChestOpen[] chests = Object.FindObjectsOfType<TreasureChestOpen>();
		Assert.InRange(chests.Length, 3, 6);
		TreasureChestOpen chest = chests[0];
		Fly(chest.transform.position);
		Play.Input("wait 1");
		// Touching a chest without a key leaves it shut.
		Assert.False(chest.isOpen);

		// The key is dropped ten units away so the ship takes it in without touching the chest,
		// and only flying back opens the chest.
		Fly(chest.transform.position + new Vector3(10, 0, 0));
		Drop("ItemPrefab/Chest Key");
		Fly(chest.transform.position);
		Play.Input("wait 1");
		Assert.True(chest.isOpen);
		Assert.Equal(0, ship.keys);
		// Opening spends the key and scores 500.
		Assert.Equal(500f, ScoreManager.GetScore());
		Play.Input("wait 2");
		Assert.True(ship.credits > 0);
	}

	[Fact]
	public void BossDeathTalliesTheBountyAndContinueSavesAndGoesToTheMap() {
		Hunt(5);
		BasePathFindingAI fish = Meet(new Vector3(2, 0, 0));
		Kill(fish);
		BasePathFindingAI boss = Object.FindObjectsOfType<BasePathFindingAI>().First(f => f.isBoss);
		Fly(boss.transform.position + new Vector3(5, 0, 0));
		Kill(boss);
		// Twelve seconds covers the time until the score screen shows the tallies.
		Play.Input("wait 12");
		ScoreManager score = GameObject.Find("GameCanvas").GetComponent<ScoreManager>();
		Assert.True(ScoreManager.hasWon);
		// The kill tally is 150 times the fish's spawnWeight, truncated; a weight of 1.5 gives "
		// 225".
		Assert.Equal(" " + (int)(150 * fish.spawnWeight), score.enemiesKilled.text);
		Assert.Equal(" " + (int)boss.bossBounty, score.bossBounty.text);
		// 10 a second left of the 30 minutes, which count down once a second until the hunt ends (13 s in: 10 s, then 3 s after the boss)
		int speed = int.Parse(score.speedRunBonus.text);
		// int.Parse accepts the leading space the other tallies show. The bounds are 17850 and
		// 17870, which allows two seconds of slack over the 13 counted.
		Assert.InRange(speed, 18000 - 10 * 15, 18000 - 10 * 13);
		Assert.Equal(" " + (int)(150 * fish.spawnWeight + boss.bossBounty + speed), score.totalBounty.text);
		// The truncated total is what the level's data keeps as its awarded points.
		Assert.Equal((int)score.totalScore, Global.currentLevelData.totalBountyPointsAwarded);
		Play.Input("click ContinueButton", "wait 3");
		Assert.Equal("Map", Application.loadedLevelName);
		// Continue writes the save file before the Map loads.
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "playerInfo1.dat")));
	}

	[Fact]
	public void ClearedZonesCountAndTheShipsDeathLosesTheHuntWithoutSpeedBonusLeadingToDemoOver() {
		PlayerController ship = Hunt(4);
		Global.currentLevel = 2;
		BasePathFindingAI first = Meet(new Vector3(2, 0, 0));
		// The zone is found by matching the met fish against each spawner's baseAI, and every fish
		// in that zone is killed.
		EnemySpawnZone zone = Object.FindObjectsOfType<EnemySpawnZone>().First(z => z.fishTransform.Any(f => f.GetComponent<FishSpawner>().baseAI == first));
		foreach (Transform f in zone.fishTransform)
			Kill(f.GetComponent<FishSpawner>().baseAI);
		Play.Input("wait 3");
		Assert.True(zone.isZoneCleared);

		// 1000 damage is well beyond the ship's 100 health, so the hunt is lost.
		ship.TakeDamage(1000);
		Play.Input("wait 12");
		ScoreManager score = GameObject.Find("GameCanvas").GetComponent<ScoreManager>();
		Assert.False(ScoreManager.hasWon);
		Assert.Same(score.GameOverSprite, GameObject.Find("ScoreScreen/Header").GetComponent<Image>().sprite);
		// The one cleared zone shows 1000, and a lost hunt shows no boss bounty and no speed
		// bonus.
		Assert.Equal(new[] { " 1000", " 0", " 0" }, new[] { score.spawnZones.text, score.bossBounty.text, score.speedRunBonus.text });
		Play.Input("click ContinueButton", "wait 3");
		Assert.Equal("DemoOver", Application.loadedLevelName);
		// Although currentLevel was set to 2, the lost hunt leaves it at 1.
		Assert.Equal(1, Global.currentLevel);
	}

	[Fact]
	public void HudFollowsHealthBoostCreditsKeysAndTheHarpoonedFishAndShowsTheControls() {
		PlayerController ship = Hunt(1);
		Play.Input("wait 3");
		int charges = (int)ship.boostCharges;
		ship.TakeDamage(35);
		Play.Input("wait 0.2", "press Boost", "wait 0.2");
		Assert.Contains("  HealthText: 65\n", Program.Look());
		// The health text and the slider are read separately; after 35 damage the text shows 65
		// while the slider reads 60/100.
		Assert.Contains("  HealthSlider [slider]: 60/100\n", Program.Look());
		Assert.Equal(charges - 1, ship.boostCharges);
		float[] pips = Object.FindObjectsOfType<Slider>().Where(b => b.name.StartsWith("BoostCharge")).OrderBy(b => b.name).Select(b => b.value).ToArray();
		// The pips are sorted by name so their order is fixed. With 3 charges, the first two read
		// 1 and the spent third reads between 0 and 0.2 while it refills.
		Assert.Equal(charges - 1, pips.Count(v => v == 1));
		Assert.InRange(pips[charges - 1], 0f, 0.2f);
		Drop("Credit");
		Drop("ItemPrefab/Chest Key");
		Assert.Contains("  HUDCredits: 10\n", Program.Look());
		Assert.Contains("  HUDKeys: 1\n", Program.Look());

		// the harpoon charges while the mouse follows the fish, and flies when let go
		BasePathFindingAI fish = Meet(new Vector3(0, -6, 0));
		Play.Input("axis ShootHarpoon 1");
		// Forty steps of 0.03 s hold the charge for 1.2 s, and the mouse is put back over the fish
		// each step because the fish keeps moving.
		for (int i = 0; i < 40; i++) {
			Input.mousePosition = Camera.main.WorldToScreenPoint(fish.transform.position);
			Play.Input("wait 0.03");
		}
		Play.Input("axis ShootHarpoon 0", "wait 0.6");
		Assert.True(fish.currentHealth < fish.maxHealth);
		Assert.Contains("  EnemyName: " + fish.name.SplitCamelCase() + "\n", Program.Look());
		// The slider shows the harpoon's target's health as a fraction of its maximum.
		Assert.Equal(fish.currentHealth / fish.maxHealth, GameObject.Find("EnemyHealthSlider").GetComponent<Slider>().value);
		Play.Input("hover InGameControls");
		Assert.NotNull(GameObject.Find("InGameControls/Controls"));
		Play.Input("hover HUDCredits");
		// Hovering something else hides the controls panel again.
		Assert.Null(GameObject.Find("InGameControls/Controls"));
	}

	[Fact]
	public void StatsShowTheShipsHealthMaxSpeedAndBoostCooldownAfterASpeedRuneAndDamage() {
		PlayerController ship = Hunt(1);
		Assert.Contains("  Stats: Ship Health: 100 / Ship Speed: 8 / Boost Cooldown: 5\n", Program.Look());
		Drop("ItemPrefab/ShipRunes/SpeedRune1");
		ship.TakeDamage(35);
		Play.Input("wait 0.1");
		// The speed rune raises the shown speed from 8 to 9, the damage lowers health to 65, and
		// the boost cooldown stays at 5.
		Assert.Contains("  Stats: Ship Health: 65 / Ship Speed: 9 / Boost Cooldown: 5\n", Program.Look());
	}

	// The brightest a minimap icon gets over a turn of the sonar (2 s).
	static float Lit(Transform icon) {
		float lit = 0;
		// Seventy steps of 0.03 s make 2.1 s, slightly more than one sonar turn, so the sweep
		// passes each icon at least once.
		for (int i = 0; i < 70; i++) {
			Play.Input("wait 0.03");
			lit = Mathf.Max(lit, icon.GetComponent<Renderer>().material.color.a);
		}
		return lit;
	}

	[Fact]
	public void SonarSweepLightsFishChestsAndRocksOnTheMinimapAndTheyFade() {
		Hunt(1);
		BasePathFindingAI fish = Meet(new Vector3(0, -6, 0));
		Assert.InRange(GameObject.Find("RenderTexture").GetComponent<RawImage>().color.a, 0.9f, 1f);
		Assert.Equal(1f, Lit(fish.miniMapIcon));
		Play.Input("wait 0.5");
		// Half a second after the sweep lights it, the icon is part way faded, with alpha between
		// 0.1 and 0.9.
		Assert.InRange(fish.miniMapIcon.GetComponent<Renderer>().material.color.a, 0.1f, 0.9f);
		TreasureChestOpen chest = Object.FindObjectsOfType<TreasureChestOpen>()[0];
		Fly(chest.transform.position + new Vector3(5, 0, 0));
		Assert.Equal(1f, Lit(chest.miniMapIcon));
		ResetProceduralStructure rock = Object.FindObjectsOfType<ResetProceduralStructure>()[0];
		Fly(rock.transform.position + new Vector3(0, 12, 0));
		Assert.Equal(1f, Lit(rock.miniMapIcon));
	}

	[Fact]
	public void CameraZoomsFollowsShakesAndSlowsTheBackgroundFollowsAndTheWheelZoomsTheMinimap() {
		Random.seed = 1;
		Play.Fresh("CrystalBiome");
		Camera main = Camera.main;
		Play.Input("wait 6");
		// zooming in on the arrival; the cameras under it copy its size in their Update, a frame behind
		Assert.InRange(main.orthographicSize, 8f, 59f);
		Assert.InRange(GameObject.Find("BackgroundCamera").GetComponent<Camera>().orthographicSize - main.orthographicSize, 0f, 1.5f);
		Assert.InRange(GameObject.Find("Blurry Camera").GetComponent<Camera>().orthographicSize - main.orthographicSize, 0f, 1.5f);
		Play.Input("wait 3");
		PlayerController ship = GameObject.Find("Player").GetComponent<PlayerController>();
		Vector3 from = main.transform.position;
		Play.Input("axis Vertical 1", "wait 1");
		Vector2 velocity = ship.GetComponent<Rigidbody2D>().velocity;
		// A negative dot product means every parallax body moves against the ship's velocity.
		Assert.All(Object.FindObjectsOfType<Rigidbody2DParallax>(), r => Assert.True(Vector2.Dot(r.GetComponent<Rigidbody2D>().velocity, velocity) < 0));
		Play.Input("axis Vertical 0", "wait 3");
		// it looks ahead towards the mouse: at most maxDistance + clampDistance (5 + 5) from the ship
		Assert.InRange(Vector2.Distance(main.transform.position, ship.transform.position), 0f, 10f);
		// The camera has followed the ship's thrust more than five units from where it started.
		Assert.True(Vector2.Distance(from, main.transform.position) > 5);
		Vector3 still = main.transform.position;
		ship.TakeDamage(10);
		Play.Input("wait 0.1");
		// A hit shakes the camera, so its position changes even though the ship is not moving.
		Assert.NotEqual(still, main.transform.position);
		main.GetComponent<CameraFX>().Slomo();
		Play.Input("wait 0.5");
		Assert.InRange(Time.timeScale, 0.5f, 0.99f);
		// down to half speed, then it eases back up
		float slowest = 1f;
		bool eased = false;
		// Three hundred steps of 0.0167 s make about five seconds; eased only turns true once the
		// minimum has reached exactly 0.5 and the scale is climbing back toward 1.
		for (int i = 0; i < 300; i++) {
			Play.Input("wait 0.0167");
			slowest = Mathf.Min(slowest, Time.timeScale);
			eased |= slowest == 0.5f && Time.timeScale > 0.5f && Time.timeScale < 1f;
		}
		Assert.True(eased);
		Assert.Equal(1f, Time.timeScale);

		Fly(ship.transform.position + new Vector3(100, 0, 0));
		Play.Input("wait 0.1");
		// After a 100-unit jump, background sprites stay within 35 units and parallax bodies
		// within 60, so both follow the ship.
		Assert.All(Object.FindObjectsOfType<BackgroundParallax>(), s => Assert.InRange(Vector2.Distance(s.transform.position, ship.transform.position), 0f, 35f));
		Assert.All(Object.FindObjectsOfType<Rigidbody2DParallax>(), r => Assert.InRange(Vector2.Distance(r.transform.position, ship.transform.position), 0f, 60f));
		Play.Input("axis Mouse ScrollWheel -1", "wait 0.5");
		// Scrolling down shrinks the minimap to a scale of 0.25, and scrolling up brings it back
		// to 1.
		Assert.Equal(0.25f, GameObject.Find("RenderTexture").transform.localScale.x);
		Play.Input("axis Mouse ScrollWheel 1", "wait 0.5");
		Assert.Equal(1f, GameObject.Find("RenderTexture").transform.localScale.x);
	}

	// The event that object's sound last played, as AudioManager keeps it on the object (one source a name).
	static FMOD.Studio.EventInstance Sound(GameObject go, string name) {
		// Single throws if the object has no source with that event path, or more than one.
		return go.GetComponents<CustomAudioSource>().Single(s => s.eventInstance.path == "event:/" + name).eventInstance;
	}

	[Fact]
	public void SoundsGoThroughAudioManagerToFmodOncePerObjectAndName() {
		// Console output is captured only during the load, then restored, so that the warning
		// about the duplicate sound can be searched for.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		PlayerController ship = Hunt(1);
		Console.SetOut(console);
		// the ship's controller and its spear both generate the ship's voice
		Assert.Contains("Error: This GameObject already has the sound VO/Player/OldMan/Pain attached to it.", log.ToString());
		GameObject player = ship.gameObject;
		ship.TakeDamage(10);
		Assert.True(Sound(player, "VO/Player/OldMan/Pain").started);
		Assert.True(Sound(player, "ANM/Ship/Ship_impactTakeDamage").released);
		Play.Input("axis Vertical 1", "wait 0.5");
		// After the ship moves, the event's 3D position matches the ship's.
		Assert.Equal(player.transform.position, Sound(player, "VO/Player/OldMan/Pain").attributes.position);
		FMOD.Studio.ParameterInstance state;
		float value;
		Sound(GameObject.Find("Thrusters"), "ANM/Ship/Player_Ship").getParameter("State", out state);
		state.getValue(out value);
		// While thrusting, the thrusters event's State parameter reads 0.1.
		Assert.Equal(0.1f, value);

		// The harpoon is charged for 1.2 s and released, then tapped again after a second; the
		// reel sound starts and is still playing.
		Play.Input("axis Vertical 0", "axis ShootHarpoon 1", "wait 1.2", "axis ShootHarpoon 0", "wait 1", "axis ShootHarpoon 1", "wait 0.1", "axis ShootHarpoon 0");
		Assert.True(Sound(player, "ANM/Harpoon/Harpoon_reel").started);
		Assert.False(Sound(player, "ANM/Harpoon/Harpoon_reel").stopped);
		Play.Input("wait 3");
		Assert.True(Sound(player, "ANM/Harpoon/Harpoon_reel").stopped);
		AudioManager.Play(new GameObject("Silent"), "UI/Click/ClickSelect");
		// The same call that succeeds on a new object throws KeyNotFoundException on the ship.
		Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => AudioManager.Play(player, "UI/Click/ClickSelect"));
	}

	[Fact]
	public void ChestsSpillConsumablesOfEveryQuality() {
		var spilled = new System.Collections.Generic.List<ItemQuality>();
		// Two seeds give more chests and so more chances to see a quality other than Common.
		for (int seed = 1; seed <= 2; seed++) {
			Hunt(seed);
			foreach (TreasureChestOpen chest in Object.FindObjectsOfType<TreasureChestOpen>()) {
				Fly(chest.transform.position + new Vector3(10, 0, 0));
				Drop("ItemPrefab/Chest Key");
				Fly(chest.transform.position);
				Play.Input("wait 2");
				Assert.True(chest.isOpen);
			}
			// leaving out the repair kits, which a chest also spills as health drops
			spilled.AddRange(Object.FindObjectsOfType<BaseConsumable>().Where(c => !c.consumableType.ToString().StartsWith("RepairShip")).Select(c => c.itemQuality));
		}
		Assert.NotEmpty(spilled);
		// At least one of the spilled non-repair consumables is better than Common.
		Assert.Contains(spilled, q => q != ItemQuality.Common);
	}

	[Fact]
	public void ChestOddsTakeTheLevelsTuningOnceAndTheBountysLegendaryVariation() {
		Hunt(3);
		// Both values are set before the chest is created, so its setup reads them.
		Global.currentLevel = 4;
		Global.currentLevelData.legendaryRuneDropsVariation = 50;
		GameObject chest = (GameObject)Object.Instantiate(Items.Get("ItemPrefab/Chest"), new Vector3(30, 30, 0), Quaternion.identity);
		// A tenth of a second lets the new chest work out its odds before they are read.
		Play.Input("wait 0.1");
		TreasureChestOpen odds = chest.GetComponent<TreasureChestOpen>();
		Assert.Equal(new[] { 350, 260, 155, 30, 12 }, new[] { odds.chanceOfCommonRune, odds.chanceOfUncommonRune, odds.chanceOfRareRune, odds.chanceOfEpicRune, odds.chanceOfLegendaryRune });
	}
}
