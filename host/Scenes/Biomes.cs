using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The hunting scenes CrystalBiome, TropicalBiome, DesertBiome and NetherBiome: the ship (Ship.Build), the BiomeController
// with music and chests, the enemy spawn zones, the rock field and its background layer, the minimap sonar, the boss
// spawner and the score screen.
static class Biomes {
	static GameObject spawnZone, structure, generatorPrefab, backgroundStructure, backgroundGeneratorPrefab, star, backgroundRock;
	static readonly Dictionary<BiomeType, string[]> enemies = new Dictionary<BiomeType, string[]> {
		{ BiomeType.Crystal, new[] { "CrystalPiranha", "CrystalMinnow", "CrystalPuffling", "CrystalSpitter", "CrystalPuffer",
			"CrystalFrostDaddyPuffer", "CrystalIcePiercer", "CrystalIcePoker", "CrystalIceCrusher" } }
	};

	public static void Register() {
		Engine.RegisterScene("CrystalBiome", () => Build(BiomeType.Crystal));
		Engine.RegisterScene("TropicalBiome", () => Build(BiomeType.Tropical));
		Engine.RegisterScene("DesertBiome", () => Build(BiomeType.Desert));
		Engine.RegisterScene("NetherBiome", () => Build(BiomeType.Nether));

		// a spot where a group of fish waits: CenterPoint and one marker per fish
		spawnZone = Engine.NewPrefab("SpawnZone");
		spawnZone.AddTag("SpawnZone");
		CircleCollider2D zone = spawnZone.AddComponent<CircleCollider2D>();
		zone.isTrigger = true;
		zone.radius = 15;
		spawnZone.AddComponent<EnemySpawnZone>();
		Common.Part("CenterPoint", spawnZone, 0, 0);
		for (int i = 1; i <= 4; i++)
			Common.Part("Fish" + i, spawnZone, 0, 0);

		// a piece of the rock field, joined to the others at its Right/Left/Top/Bottom nodes
		structure = Engine.NewPrefab("Structure");
		structure.AddTag("Structure");
		// a body so that pieces see each other; the box a little inside the 6 units between joined pieces' centres
		structure.AddComponent<Rigidbody2D>().isKinematic = true;
		Box(structure, 5.8f, true);
		structure.AddComponent<MeshRenderer>();
		structure.AddComponent<Destructible2D.D2dDestructible>();
		ResetProceduralStructure rock = structure.AddComponent<ResetProceduralStructure>();
		rock.objectSize = 2;
		rock.maxNumberOfLights = 0;
		rock.lightLocations = new Transform[0];
		rock.lightSprites = new GameObject[0];
		GameObject solid = Common.Part("Collider", structure, 0, 0);
		solid.AddTag("HardSurface");
		rock.spriteCollider = Box(solid, 5, false);
		GameObject icon = Common.Part("MiniMapIcon", structure, 0, 0);
		icon.AddComponent<SpriteRenderer>();
		rock.miniMapIcon = icon.transform;
		Nodes(structure);
		// what an empty stretch at the field's edge starts when the ship comes near
		generatorPrefab = Engine.NewPrefab("LevelGenerator");
		Ship.Set(generatorPrefab.AddComponent<ProceduralLevelGeneration>(), "structures", new GameObject[] { structure });

		// a piece of the background layer, joined as the field's are; the pieces see only each other, and the field's rocks
		// keep it away from them
		backgroundStructure = Engine.NewPrefab("BackgroundStructure");
		backgroundStructure.AddTag("BackgroundStructure");
		backgroundStructure.AddComponent<Rigidbody2D>().isKinematic = true;
		Box(backgroundStructure, 5.8f, true);
		backgroundStructure.AddComponent<ResetProceduralStructureInBackground>();
		Nodes(backgroundStructure);
		backgroundGeneratorPrefab = Engine.NewPrefab("BackgroundLevelGenerator");
		ProceduralLevelGeneration background = backgroundGeneratorPrefab.AddComponent<ProceduralLevelGeneration>();
		Ship.Set(background, "structures", new GameObject[] { backgroundStructure });
		background.isBackground = true;

		// the star field and the rocks drifting in the background
		star = Engine.NewPrefab("Star");
		star.AddComponent<SpriteRenderer>();
		star.AddComponent<BackgroundParallax>();
		// a star notes for a moment what runs into it (the ship, a fish), not the other stars
		star.AddTag("Star");
		star.AddComponent<CircleCollider2D>();
		Ship.Set(star.AddComponent<Star>(), "colliderUpTime", 0.5f);
		backgroundRock = Engine.NewPrefab("BackgroundRock");
		backgroundRock.AddComponent<SpriteRenderer>();
		Rigidbody2D drift = backgroundRock.AddComponent<Rigidbody2D>();
		drift.gravityScale = 0;
		drift.drag = 1;
		backgroundRock.AddComponent<Rigidbody2DParallax>().parallaxSpeed = 1;
	}

	// The Right/Top/Left/Bottom nodes a piece is joined at; each node's right axis points out of the piece: a joined piece
	// turns its node against the other's.
	static void Nodes(GameObject piece) {
		string[] nodes = { "Right", "Top", "Left", "Bottom" };
		for (int i = 0; i < 4; i++) {
			GameObject node = Common.Part(nodes[i], piece, i == 0 ? 3 : i == 2 ? -3 : 0, i == 1 ? 3 : i == 3 ? -3 : 0);
			node.AddTag("NodePosition");
			node.transform.localEulerAngles = new Vector3(0, 0, i * 90);
		}
	}

	static BoxCollider2D Box(GameObject go, float size, bool trigger) {
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(size, size);
		box.isTrigger = trigger;
		return box;
	}

	static void Build(BiomeType biome) {
		Transform canvas = Ship.Build(true);
		Transform player = GameObject.Find("Player").transform;
		// the sonar turns it off once it starts sweeping
		player.gameObject.AddComponent<CircleCollider2D>().radius = 1.2f;

		GameObject controller = Common.At("BiomeController", null);
		controller.AddComponent<MusicController>();
		ChestSpawnController chests = controller.AddComponent<ChestSpawnController>();
		chests.chest = Items.Get("ItemPrefab/Chest");
		chests.isDesert = biome == BiomeType.Desert;
		for (int i = 0; i < 8; i++) {
			float angle = i * Mathf.PI / 4;
			float distance = 25 + 6 * i;
			chests.chestSpawnLocations.Add(Common.At("ChestSpawnLocation" + i, null, Mathf.Sin(angle) * distance, Mathf.Cos(angle) * distance).transform);
		}
		Common.At("MusicBox", null).AddComponent<AudioSource>();
		Common.At("BossMusicBox", null).AddComponent<AudioSource>();
		Common.At("Enemies", null);

		EnemySpawnController spawner = Common.At("EnemySpawnController", null).AddComponent<EnemySpawnController>();
		bool desertOrTropical = biome == BiomeType.Desert || biome == BiomeType.Tropical;
		System.Func<string, GameObject> get = desertOrTropical ? DesertTropicalFish.Get : Fish.Get;
		string[] types = desertOrTropical ? (biome == BiomeType.Desert ? DesertTropicalFish.desert : DesertTropicalFish.tropical)
			: enemies.ContainsKey(biome) ? enemies[biome] : enemies[BiomeType.Crystal];
		for (int i = 0; i < 9; i++)
			spawner.enemyTypes[i] = get(types[i]);
		spawner.spawnZone = spawnZone;
		spawner.numberOfZones = 5;
		spawner.innerNodeSpacing = 25;

		// the rock field: a few generators around the arena
		for (int i = 0; i < 4; i++) {
			float angle = Mathf.PI / 4 + i * Mathf.PI / 2;
			ProceduralLevelGeneration generator = Common.At("LevelGenerator" + i, null, Mathf.Sin(angle) * 45, Mathf.Cos(angle) * 45).AddComponent<ProceduralLevelGeneration>();
			Ship.Set(generator, "structures", new GameObject[] { structure });
			generator.structureSize = 3;
			generator.playerTransform = player;
			generator.chanceForSpacing = 0;
			// beyond it the field's edge: its waves show and, the first time, more rocks are made there when the ship comes near
			GameObject edge = Common.At("FieldEdge" + i, null, Mathf.Sin(angle) * 70, Mathf.Cos(angle) * 70);
			edge.AddComponent<SpriteRenderer>();
			Common.At("Black", edge.transform).AddComponent<SpriteRenderer>();
			GameObject waves = Common.At("Waves", edge.transform);
			Box(waves, 12, true);
			CheckToGenerate check = waves.AddComponent<CheckToGenerate>();
			check.spawnPoint = generatorPrefab;
			check.playerTransform = player;
			// and further out the background layer's rocks start, unless the field's rocks are there
			GameObject behind = Common.At("BackgroundEdge", waves.transform, Mathf.Sin(angle) * 25, Mathf.Cos(angle) * 25);
			Box(behind, 12, true);
			CheckToGenerateBackground backgroundCheck = behind.AddComponent<CheckToGenerateBackground>();
			backgroundCheck.spawnPoint = backgroundGeneratorPrefab;
			backgroundCheck.playerTransform = player;
			waves.SetActive(false);
			edge.AddComponent<DisableAtDistance>();
		}
		BuildBackground(player);

		// the sonar: a camera over the ship whose sweep lights fish, chests and rocks up on the minimap
		GameObject sonar = Common.At("SonarCamera", null);
		sonar.AddComponent<Camera>();
		SonarFollow follow = sonar.AddComponent<SonarFollow>();
		follow.cameraSize = 60;
		follow.sweepSpeed = 180;
		GameObject sweep = Common.At("SonarSweep", sonar.transform);
		sweep.AddTag("SonarSweep");
		BoxCollider2D beam = Box(sweep, 1, true);
		beam.size = new Vector2(1, 120);
		beam.offset = new Vector2(0, 60);
		sweep.AddComponent<Rigidbody2D>().isKinematic = true;
		GameObject minimap = Common.Make("RenderTexture", canvas);
		minimap.AddComponent<RawImage>();
		// the scroll wheel zooms the minimap
		minimap.AddComponent<CameraZoomCanvas>().canvasItem = minimap;

		// the boss of the bounty wakes 55-60 units away after 5 s (the Crystal and Desert bosses are built)
		if (biome == BiomeType.Crystal || biome == BiomeType.Desert) {
			GameObject bossSpawner = Common.At("BossSpawner", null);
			bossSpawner.AddComponent<CircleCollider2D>().isTrigger = true;
			bossSpawner.AddComponent<Rigidbody2D>().isKinematic = true;
			string[] names = biome == BiomeType.Desert ? new[] { "Queen Verminess" } : new[] { "Krakhammer", "Glasslasher", "Leviathan" };
			BossSpawner bosses = bossSpawner.AddComponent<BossSpawner>();
			bosses.bosses = new GameObject[names.Length];
			for (int i = 0; i < names.Length; i++) {
				GameObject boss = (GameObject)Object.Instantiate(get(names[i]));
				boss.name = names[i];
				boss.transform.SetParent(bossSpawner.transform, false);
				boss.SetActive(false);
				bosses.bosses[i] = boss;
			}
		}

		BuildScore(canvas);
	}

	// The background cameras under the main camera, the star field and the background rocks around the ship.
	static void BuildBackground(Transform player) {
		Transform camera = GameObject.Find("Main Camera").transform;
		Common.At("BackgroundCamera", camera).AddComponent<Camera>().gameObject.AddComponent<BackgroundCameraController>();
		Common.At("Blurry Camera", camera).AddComponent<Camera>().gameObject.AddComponent<CameraFollowForBlurryCamera>();
		Starfield stars = Common.At("Starfield", null).AddComponent<Starfield>();
		Ship.Set(stars, "star", star);
		Ship.Set(stars, "numStars", 40);
		Ship.Set(stars, "minRadius", 2f);
		Ship.Set(stars, "starMinScale", 0.1f);
		Ship.Set(stars, "starMaxScale", 0.5f);
		stars.fieldRadius = 30;
		stars.maxDistance = 35;
		BiomeBackground rocks = Common.At("BiomeBackground", null).AddComponent<BiomeBackground>();
		Ship.Set(rocks, "backgroundObj", backgroundRock);
		Ship.Set(rocks, "numObj", 10);
		Ship.Set(rocks, "minRadius", 10f);
		Ship.Set(rocks, "objMinScale", 1f);
		Ship.Set(rocks, "objMaxScale", 3f);
		rocks.fieldRadius = 50;
		rocks.maxDistance = 60;
	}

	// The end of the hunt on the GameCanvas: the fade (GUITexture), the score and the bounty board with its Continue button.
	static void BuildScore(Transform canvas) {
		canvas.gameObject.AddComponent<GUITexture>();
		ScoreManager score = canvas.gameObject.AddComponent<ScoreManager>();
		Common.Text("Score", canvas, "");
		GameObject screen = Common.Make("ScoreScreen", canvas);
		Common.Make("Header", screen.transform).AddComponent<Image>();
		string[] names = { "EnemiesKilled", "ElitesKilled", "SpawnZones", "ChestBounty", "BossBounty", "SpeedRunBonus" };
		score.scores = new Transform[names.Length];
		score.scoresNumbers = new GameObject[names.Length];
		score.scoreTargetPositions = new float[names.Length];
		Text[] numbers = new Text[names.Length];
		for (int i = 0; i < names.Length; i++) {
			score.scores[i] = Common.Text(names[i] + "Label", screen.transform, names[i].SplitCamelCase()).transform;
			numbers[i] = Common.Text(names[i], screen.transform, "");
			score.scoresNumbers[i] = numbers[i].gameObject;
			numbers[i].gameObject.SetActive(false);
		}
		score.enemiesKilled = numbers[0];
		score.elitesKilled = numbers[1];
		score.spawnZones = numbers[2];
		score.chestBounty = numbers[3];
		score.bossBounty = numbers[4];
		score.speedRunBonus = numbers[5];
		score.totalBountyScore = Common.Text("TotalBountyLabel", screen.transform, "Total Bounty").gameObject;
		score.totalBounty = Common.Text("TotalBounty", screen.transform, "");
		score.totalBountyNumber = score.totalBounty.gameObject;
		score.totalBountyScore.SetActive(false);
		score.totalBountyNumber.SetActive(false);
		score.bountyBoard = Common.Make("BountyBoard", screen.transform).transform;
		score.bountyCompleteBoard = Common.Make("BountyCompleteBoard", screen.transform).transform;
		score.bountyContinueBoard = Common.Make("BountyContinueBoard", screen.transform).transform;
		Common.GUIButton("ContinueButton", score.bountyContinueBoard, ButtonName.Game_Continue, "Continue").isBiomeScreen = true;
		score.inventoryitems = new RectTransform[0];
		score.inventoryPositions = new Vector2[0];
		score.GameOverSprite = new Sprite();
		screen.SetActive(false);
	}
}
