using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EnemyTests {
	// A Crystal hunt with the given boss and bounty; the fish are built in the scene's first frames.
	static Transform Hunt(int seed, BossName boss = BossName.Krakhammer, LevelData bounty = null) {
		Random.seed = seed;
		Play.Fresh("CrystalBiome");
		Global.currentLevelData = bounty ?? new LevelData();
		Global.currentLevelData.bossName = boss;
		return GameObject.Find("Player").transform;
	}

	// A fish prefab let loose in the scene (as the spawn controller does), at offset from the ship.
	static T Loose<T>(string prefab, Transform player, float x, float y) where T : Component {
		GameObject go = (GameObject)Object.Instantiate(Fish.Get(prefab), player.position + new Vector3(x, y, 0), Quaternion.identity);
		return go.GetComponentInChildren<T>();
	}

	// The ship held at x, y in the fish's own frame for seconds, as a player keeps a place beside it; the hits it takes meanwhile.
	static List<float> Beside(Transform player, Transform fish, float x, float y, float seconds) {
		PlayerController ship = player.GetComponent<PlayerController>();
		List<float> hits = new List<float>();
		for (float t = 0; t < seconds; t += Program.FrameTime) {
			player.position = fish.TransformPoint(new Vector3(x, y, 0));
			float health = ship.health;
			Engine.Step(Program.FrameTime);
			if (ship.health < health)
				hits.Add(health - ship.health);
		}
		return hits;
	}

	static BasePathFindingAI AI(Transform spawner) {
		return spawner.GetComponent<FishSpawner>().childFish.GetComponent<BasePathFindingAI>();
	}

	[Fact]
	public void SpawnZonesWaitOnTheirRingWithinTheirWeightWakeWhenTheShipEntersAndClearWhenAllDie() {
		Transform player = Hunt(3);
		Play.Input("wait 6");
		Transform[] zones = GameObject.Find("EnemySpawnController").transform.Cast<Transform>().ToArray();
		Assert.Equal(5, zones.Length);
		foreach (Transform zone in zones) {
			Assert.InRange(zone.position.magnitude, 40f, 75f);
			Assert.All(zones.Where(z => z != zone), z => Assert.True(Vector3.Distance(z.position, zone.position) >= 25));
			EnemySpawnZone fish = zone.GetComponent<EnemySpawnZone>();
			Assert.InRange(fish.fishTransform.Sum(f => f.GetComponent<FishSpawner>().spawnWeight), 1f, 16f);
			Assert.All(fish.fishTransform, f => Assert.False(AI(f).enabled || f.GetComponentsInChildren<SpriteRenderer>().Any(s => s.enabled)));
		}
		EnemySpawnZone first = zones[0].GetComponent<EnemySpawnZone>();
		player.position = zones[0].position;
		Play.Input("wait 0.5");
		Assert.True(first.hasSpawned);
		Assert.All(first.fishTransform, f => Assert.True(AI(f).enabled && f.GetComponentInChildren<SpriteRenderer>().enabled));
		first.fishTransform.Take(first.fishTransform.Count - 1).ToList().ForEach(f => AI(f).currentHealth = 0);
		Play.Input("wait 3");
		Assert.False(first.isZoneCleared);
		AI(first.fishTransform.Last()).currentHealth = 0;
		Play.Input("wait 2.5");
		Assert.True(first.isZoneCleared);
	}

	[Fact]
	public void TheSpawnWeightCapsAZoneAndTheColourSchemesPickKindsAroundTheWheel() {
		Hunt(4);
		EnemySpawnController controller = GameObject.Find("EnemySpawnController").GetComponent<EnemySpawnController>();
		controller.enemyTypes = Enumerable.Repeat(Fish.Get("CrystalIceCrusher"), 9).ToArray();
		Play.Input("wait 6");
		// weight 6 each: a third would pass the cap of 16
		foreach (Transform zone in controller.transform)
			Assert.Equal(2, zone.GetComponent<EnemySpawnZone>().fishTransform.Count);

		GameObject[] kinds = Enumerable.Range(0, 9).Select(i => new GameObject("Kind" + i)).ToArray();
		controller.enemyTypes = kinds;
		Ship.Set(controller, "numEnemiesToSpawn", 6);
		System.Reflection.MethodInfo get = typeof(EnemySpawnController).GetMethod("GetEnemies", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		for (int scheme = 1; scheme <= 4; scheme++) {
			int[] pick = ((System.Collections.Generic.List<GameObject>)get.Invoke(controller, new object[] { scheme })).Select(k => System.Array.IndexOf(kinds, k)).ToArray();
			int a = pick[0], b = pick[1];
			Assert.True(pick.Length == 6 && pick.All(k => k >= 0));
			// analogous: the three of one third of the wheel; complementary: across it (+-4); split: +-3; random: any
			if (scheme == 1)
				Assert.True(a % 3 == 0 && pick.SequenceEqual(new[] { a, a + 1, a + 2, a, a + 1, a + 2 }));
			if (scheme == 2)
				Assert.True(pick.SequenceEqual(new[] { a, b, a, b, a, b }) && ((b - a + 9) % 9 == 4 || (b - a + 9) % 9 == 5));
			if (scheme == 3)
				Assert.Equal(new[] { a, (a + 6) % 9, (a + 3) % 9, a, (a + 6) % 9, (a + 3) % 9 }, pick);
		}
	}

	[Fact]
	public void WokenFishTakeTheBountysModifiersAndADeadFishScoresByItsWeight() {
		LevelData bounty = new LevelData { enemyHealthVariation = 50, enemyDamageVariation = 40, enemySpeedVariation = -20, enemySizeVariation = 10 };
		bounty.enemyEliteEncountersVariation = -100;
		Transform player = Hunt(3, BossName.Krakhammer, bounty);
		Play.Input("wait 6");
		EnemySpawnZone zone = GameObject.Find("EnemySpawnController").transform.GetChild(1).GetComponent<EnemySpawnZone>();
		player.position = zone.transform.position;
		Play.Input("wait 0.2");
		float weights = 0;
		foreach (Transform spawner in zone.fishTransform) {
			BasePathFindingAI fish = AI(spawner), prefab = Fish.Get(spawner.name.Replace("Spawner(Clone)", "")).GetComponentInChildren<BasePathFindingAI>();
			Assert.False(fish.isAnElite);
			Assert.Equal(prefab.maxHealth * 1.5f, fish.currentHealth, 3);
			Assert.Equal(prefab.fishDamage * 1.4f, fish.fishDamage, 3);
			Assert.Equal(prefab.nonPathfindingMaxSpeed * 0.8f, fish.nonPathfindingMaxSpeed, 3);
			Assert.Equal(1.1f, fish.transform.localScale.x, 3);
			weights += spawner.GetComponent<FishSpawner>().spawnWeight;
			fish.RecieveDamage(1000, fish.gameObject, null);
		}
		Play.Input("wait 0.5");
		Assert.All(zone.fishTransform, f => Assert.True(AI(f).isDead));
		Assert.Equal(150 * weights, ScoreManager.GetScore());
		Assert.Contains("Dead!", Object.FindObjectsOfType<Text>().Select(t => t.text));
	}

	[Fact]
	public void ElitesRollFromTheBountyAndGetTheirEffect() {
		Transform player = Hunt(1, BossName.Krakhammer, new LevelData { enemyEliteEncountersVariation = -100, enemyHealthVariation = 20 });
		Play.Input("wait 6");
		Random.seed = 1;
		CrystalSpitter plain = Loose<CrystalSpitter>("CrystalSpitter", player, 30, 0);
		Play.Input("wait 0.1");
		Assert.False(plain.isAnElite || plain.name.Contains("("));
		// ten times the elite chance: a roll of 10 or more out of 100 makes an elite
		Global.currentLevelData.enemyEliteEncountersVariation = 900;
		string[] kinds = { " (Berserker)", " (Frost Enchanted)", " (Fire Enchanted)" };
		for (int i = 0; i < 3; i++) {
			Random.seed = new[] { 2, 7, 4 }[i];
			CrystalSpitter elite = Loose<CrystalSpitter>("CrystalSpitter", player, -30, i * 20 - 20);
			Play.Input("wait 0.1");
			Assert.True(elite.isAnElite && elite.name.EndsWith(kinds[i]) && elite.transform.localScale.x > 1.39f);
			Assert.Equal(30 * 1.2f * 1.5f + 100, elite.maxHealth, 3);
		}
		// the frost elite leaves frost behind it; the fire elite's fireballs come after 1.75 s
		Play.Input("wait 2");
		Assert.NotEmpty(Object.FindObjectsOfType<FrostEnchantedBehavior>());
		Assert.NotEmpty(Object.FindObjectsOfType<FireEnchantedBehavior>());
	}

	[Fact]
	public void FishTakeDamageSlowAndPoisonAndOnlyKeyDropsPassTheThreshold() {
		Transform player = Hunt(2, BossName.Krakhammer, new LevelData { enemyEliteEncountersVariation = -100 });
		Play.Input("wait 6");
		CrystalIcePiercer piercer = Loose<CrystalIcePiercer>("CrystalIcePiercer", player, 30, 0);
		Play.Input("wait 0.2");
		piercer.RecieveDamage(10, piercer.gameObject, null);
		Assert.Equal(70, piercer.currentHealth);
		WeakPoint back = piercer.transform.Find("WeakPoint2").GetComponent<WeakPoint>();
		piercer.RecieveDamage(30, back.gameObject, null);
		Assert.Equal(-5, back.health);
		Assert.Contains("Harpoon!", Object.FindObjectsOfType<Text>().Select(t => t.text));
		piercer.RecievePoison(3, 4, player.gameObject);
		piercer.RecieveSlow(0.5f, 1, true);
		Play.Input("wait 0.5");
		Assert.Equal(0.5f, piercer.slowAmount);
		Play.Input("wait 2.6");
		// the back's 25 health came off the fish, then three ticks of poison
		Assert.Equal(1f, piercer.slowAmount);
		Assert.Equal(70 - 25 - 12, piercer.currentHealth);

		// a key drops when (roll + 2.25 * weight) * (1 + key drop variation %) reaches 92: never with -100 %, always with +10000 %,
		// never from a minnow
		Global.currentLevelData.KeyDropsVariation = -100;
		piercer.RecieveDamage(1000, piercer.gameObject, null);
		CrystalPiranha minnow = Loose<CrystalPiranha>("CrystalPiranha", player, -30, 0);
		CrystalPuffling puffling = Loose<CrystalPuffling>("CrystalPuffling", player, 0, 30);
		Play.Input("wait 0.2");
		Global.currentLevelData.KeyDropsVariation = 10000;
		minnow.RecieveDamage(1000, minnow.gameObject, null);
		Play.Input("wait 0.2");
		Assert.Empty(Object.FindObjectsOfType<Key>());
		puffling.RecieveDamage(1000, puffling.gameObject, null);
		Play.Input("wait 0.2");
		Assert.Single(Object.FindObjectsOfType<Key>());
	}

	[Fact]
	public void CrystalFishBiteAndPuffersPuffSpikesAtTheShip() {
		Transform player = Hunt(5, BossName.Krakhammer, new LevelData { enemyEliteEncountersVariation = -100 });
		Play.Input("wait 6");
		PlayerController ship = player.GetComponent<PlayerController>();
		CrystalPiranha piranha = Loose<CrystalPiranha>("CrystalPiranha", player, 4, 0);
		Play.Input("wait 1");
		Assert.InRange(ship.health, 100 - 6, 100 - 4);
		Object.Destroy(piranha.transform.parent.gameObject);
		// the bite knocked the ship away: let it come to rest
		Play.Input("wait 2");
		float health = ship.health;
		CrystalPuffer puffer = Loose<CrystalPuffer>("CrystalPuffer", player, 0, -3);
		Play.Input("wait 0.3");
		Assert.True(puffer.animator.GetCurrentAnimatorStateInfo(0).IsName("Puff"));
		Play.Input("wait 0.6");
		Assert.True(Object.FindObjectsOfType<PufferProjectile>().Length >= 8);
		Play.Input("wait 2");
		Assert.True(ship.health < health);
	}

	[Fact]
	public void AMinnowSwimsAwayFromTheShipNotTowardsTheWorldsMiddle() {
		Transform player = Hunt(5, BossName.Krakhammer, new LevelData { enemyEliteEncountersVariation = -100 });
		Play.Input("wait 6");
		player.position = new Vector3(20, 0, 0);
		CrystalMinnow minnow = Loose<CrystalMinnow>("CrystalMinnow", player, 5, 0);
		Play.Input("wait 2");
		Assert.True(minnow.transform.position.x > 26);
	}

	[Fact]
	public void ALegacyFishsMinimapIconStaysLitUnderTheSweepsAndItWandersOnOneTurnPattern() {
		Transform player = Hunt(6);
		Play.Input("wait 6");
		ShooterAI fish = Loose<ShooterAI>("ShooterAI", player, 0, 30);
		// the sonar sweeps by every 2 seconds; the icon's fade takes longer, so once lit it never goes out while the ship keeps within sonar range
		Renderer icon = fish.miniMapIcon.GetComponent<Renderer>();
		Play.Input("wait 0.1");
		for (int i = 0; i < 600 && icon.material.color.a < 0.5f; i++)
			Engine.Step(Program.FrameTime);
		float lowest = 1;
		for (float t = 0; t < 6; t += Program.FrameTime) {
			player.position = fish.transform.position + new Vector3(0, -30, 0);
			Engine.Step(Program.FrameTime);
			lowest = Mathf.Min(lowest, icon.material.color.a);
		}
		Assert.True(lowest > 0.005f);

		// the ship swings in and out of its aggro range a few times, then keeps away
		Vector3 away = player.position;
		for (int i = 0; i < 8; i++) {
			player.position = fish.transform.position + new Vector3(10, 0, 0);
			Play.Input("wait 0.1");
			player.position = away;
			Play.Input("wait 0.1");
		}
		System.Reflection.FieldInfo dir = typeof(BigFishAI).GetField("wanderDir", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		int turns = 0, last = (int)dir.GetValue(fish);
		for (float t = 0; t < 6; t += Program.FrameTime) {
			Engine.Step(Program.FrameTime);
			if ((int)dir.GetValue(fish) != last)
				turns++;
			last = (int)dir.GetValue(fish);
		}
		// one turn each 1 to 2 seconds
		Assert.InRange(turns, 3, 6);
	}

	[Fact]
	public void LegacyFishMoveAndAttackAndTheFirstCrystalBossDiesIntoGameOver() {
		Transform player = Hunt(6);
		Play.Input("wait 6");
		Loose<SmallFishController>("SmallFishController", player, 0, 20);
		Loose<TrailerAI>("TrailerAI", player, 10, 0);
		Loose<ShooterAI>("ShooterAI", player, -8, 0);
		CrystalBossOne boss = Loose<CrystalBossOne>("CrystalBossOne", player, 0, -12);
		Vector3 start = boss.transform.position;
		Play.Input("wait 3");
		Assert.Equal(5, GameObject.Find("Enemies").GetComponentsInChildren<SmallFishAI>().Length);
		Assert.NotEmpty(Object.FindObjectsOfType<Asteroid>());
		Assert.NotEmpty(Object.FindObjectsOfType<PufferProjectile>());
		Assert.NotEqual(start, boss.transform.position);
		Assert.True(player.GetComponent<PlayerController>().health < 100);

		// the stomach is ripped out (a copy of it, as the harpoon's rip makes), grows back and is ripped out again: the boss dies
		GameObject stomach = boss.transform.Find("BossSprite/Stomach").gameObject;
		GameObject ripped = (GameObject)Object.Instantiate(stomach, stomach.transform.position, Quaternion.identity);
		Play.Input("wait 1");
		Assert.True(boss.health > 0);
		Object.Instantiate(ripped, stomach.transform.position, Quaternion.identity);
		Play.Input("wait 0.2");
		Assert.Equal(0, boss.health);
		Play.Input("wait 4.6");
		Assert.Equal("CrystalBiome", Application.loadedLevelName);
		Play.Input("wait 0.4");
		Assert.Equal("GameOver", Application.loadedLevelName);
	}

	[Fact]
	public void TheBountysBossAppearsAwayFromTheShipWakesWhenHurtAndItsDeathWinsTheHunt() {
		Transform player = Hunt(3);
		Play.Input("wait 4.9");
		BossSpawner spawner = Object.FindObjectOfType<BossSpawner>();
		Assert.False(spawner.boss.activeSelf);
		Play.Input("wait 0.2");
		CrystalElderFish krakhammer = spawner.boss.GetComponent<CrystalElderFish>();
		Assert.Equal("Krakhammer", Assert.Single(spawner.bosses, b => b.activeSelf).name);
		Assert.True(Vector3.Distance(krakhammer.transform.position, player.position) > 30);

		krakhammer.transform.position = player.position + new Vector3(0, 10, 0);
		Play.Input("wait 0.5");
		Assert.False(krakhammer.isAttacking);
		krakhammer.RecieveDamage(120, krakhammer.gameObject, null);
		Play.Input("wait 0.5");
		Assert.True(krakhammer.isAttacking && krakhammer.bossBeginBattle);
		Assert.True(GameObject.Find("BossMusicBox") && !GameObject.Find("MusicBox"));
		Assert.False(GameObject.Find("EnemySpawnController"));
		Assert.True(krakhammer.tongueOuter.activeSelf);
		Play.Input("wait 5");
		Assert.True(player.GetComponent<PlayerController>().health < 100);
		krakhammer.RecieveDamage(1000, krakhammer.gameObject, null);
		Play.Input("wait 0.5");
		Assert.True(ScoreManager.hasWon && ScoreManager.GetScore() == 3000);
	}

	[Fact]
	public void SpearHitsNudgeKrakhammerAboutTheArenaTillTheyKillIt() {
		Transform player = Hunt(5);
		Play.Input("wait 5.1");
		CrystalElderFish krakhammer = Object.FindObjectOfType<CrystalElderFish>();
		krakhammer.transform.position = player.position + new Vector3(0, 10, 0);
		// the spear held down and aimed at the boss, which wakes at the first hit and fights on
		Input.Hold("Shoot", true);
		float farthest = 0;
		for (float t = 0; t < 60 && krakhammer.currentHealth > 0; t += Program.FrameTime) {
			Input.mousePosition = Camera.main.WorldToScreenPoint(krakhammer.transform.position);
			Engine.Step(Program.FrameTime);
			farthest = Mathf.Max(farthest, Vector3.Distance(krakhammer.transform.position, player.position));
		}
		Input.Hold("Shoot", false);
		Assert.InRange(farthest, 0, 30);
		Play.Input("wait 10");
		Assert.True(ScoreManager.hasWon);
		Assert.Equal(" 3000", GameObject.Find("BossBounty").GetComponent<Text>().text);
	}

	[Fact]
	public void LeviathanPullsTheShipInTurnsItsEyeOnWhoHurtsItsFleshAndOpensItsMouthsWhenWeak() {
		Transform player = Hunt(8, BossName.Leviathan);
		Play.Input("wait 6.5");
		CrystalKingFish leviathan = Object.FindObjectOfType<CrystalKingFish>();
		float far = Vector3.Distance(leviathan.transform.position, player.position);
		Assert.True(leviathan.name == "Leviathan" && far > 40);
		Assert.All(leviathan.GetComponentsInChildren<Collider2D>().Where(c => c.gameObject != leviathan.gameObject), c => Assert.False(c.enabled));
		// the camera pans out while the ship is pulled in (5 s), then back (3 s): the fight is on
		Play.Input("wait 9.5");
		Assert.InRange(Vector3.Distance(leviathan.transform.position, player.position), 0, far / 3);
		Assert.True(leviathan.isAttacking && leviathan.GetComponentsInChildren<Collider2D>().All(c => c.enabled));

		leviathan.transform.Find("RightFlesh").GetComponent<WeakPoint>().health -= 20;
		Play.Input("wait 0.2");
		Assert.True(leviathan.rightEyeActivated && !leviathan.bossSecondPhase);
		Assert.Equal(leviathan.maxHealth - 20, leviathan.currentHealth);
		leviathan.RecieveDamage(400, leviathan.gameObject, null);
		Play.Input("wait 0.2");
		Assert.True(leviathan.bossSecondPhase && leviathan.mouthAnimator.GetBool("MouthOpen"));
		leviathan.RecieveDamage(1000, leviathan.gameObject, null);
		Play.Input("wait 0.5");
		Assert.True(ScoreManager.hasWon);
	}

	[Fact]
	public void LeviathansLeftEyeGoesBackIntoItsSocketWhenTheShipLeavesItsLeft() {
		Transform player = Hunt(8, BossName.Leviathan);
		Play.Input("wait 16");
		CrystalKingFish leviathan = Object.FindObjectOfType<CrystalKingFish>();
		// its left flesh hurt with the ship off its flanks: the eye comes out on the left and fires
		leviathan.transform.Find("LeftFlesh").GetComponent<WeakPoint>().health -= 20;
		Beside(player, leviathan.transform, 0, -30, 12);
		Transform eyeBall = leviathan.eyeBall.transform, left = leviathan.leftEyePositions[0];
		Assert.True(leviathan.leftEyeActivated);
		Assert.InRange(Vector2.Distance(eyeBall.localPosition, left.localPosition), 0, 0.3f);
		// the ship moves round to its right side: the left eye goes back into its socket
		Beside(player, leviathan.transform, 7.5f, 2, 10);
		Assert.False(leviathan.leftEyeActivated);
		Assert.InRange(Vector2.Distance(eyeBall.localPosition, left.localPosition), 3, 100);
	}

	[Fact]
	public void PullingOnLeviathansEyeDrawsItFurtherOutWithoutItsEyeFightingThePull() {
		Transform player = Hunt(8, BossName.Leviathan);
		Play.Input("wait 16");
		CrystalKingFish leviathan = Object.FindObjectOfType<CrystalKingFish>();
		// the ship at its right side, its right flesh hurt: the eye comes out on the right
		Beside(player, leviathan.transform, 7.5f, 2, 0.5f);
		leviathan.transform.Find("RightFlesh").GetComponent<WeakPoint>().health -= 20;
		Beside(player, leviathan.transform, 7.5f, 2, 2);
		Assert.True(leviathan.rightEyeActivated);
		// the harpoon in the eye pulls it: it is drawn out to the next place and stays there till the pull is done
		leviathan.eyeBall.GetComponent<WeakPoint>().CustomWeakPointEffect();
		Beside(player, leviathan.transform, 7.5f, 2, 5.5f);
		Assert.True(leviathan.eyePosition2);
		Assert.InRange(Vector2.Distance(leviathan.eyeBall.transform.localPosition, leviathan.rightEyePositions[1].localPosition), 0, 0.3f);
	}

	[Fact]
	public void LeviathanAttacksTheShipWithTheSideRearOrMouthItIsAt() {
		Transform player = Hunt(8, BossName.Leviathan);
		Play.Input("wait 16");
		CrystalKingFish leviathan = Object.FindObjectOfType<CrystalKingFish>();
		leviathan.RecieveDamage(450, leviathan.gameObject, null);
		// on its right side, by the flap and across the cannon: the flap shoots spikes (3) at the ship, the cannon its beam (10)
		List<float> hits = Beside(player, leviathan.transform, 7.5f, 2, 20);
		Assert.True(leviathan.rightSideFlaps[0].isFiring && leviathan.rightSideCannons[0].firingBeam && !leviathan.leftSideFlaps[0].isFiring);
		Assert.Contains(3f, hits);
		Assert.Contains(hits, hit => hit >= 8);
		// before its right mouth, open in the second phase: the mouth opens on the ship and the side stops
		Beside(player, leviathan.transform, 3.5f, 13, 0.5f);
		Assert.True(leviathan.mouthAnimator.GetBool("MouthOpenIdle") && !leviathan.rightSideFlaps[0].isFiring);
		// behind it: the rear flap fires and the frost shed leaves frost
		Beside(player, leviathan.transform, 0, -13, 1.5f);
		Assert.True(leviathan.rearSideFlaps[0].isFiring && !leviathan.rightSideCannons[0].firingBeam);
		Assert.NotEmpty(Object.FindObjectsOfType<FrostEnchantedBehavior>());
	}

	// The spikes' headings, sorted round the circle, are a full turn apart divided evenly.
	static void SpreadEvenly(List<BaseProjectile> spikes, int count) {
		Assert.Equal(count, spikes.Count);
		List<float> angles = spikes.Select(s => Mathf.Repeat(Mathf.Atan2(s.direction.y, s.direction.x) * Mathf.Rad2Deg, 360)).OrderBy(a => a).ToList();
		for (int i = 0; i < count; i++)
			Assert.InRange(Mathf.Repeat(angles[(i + 1) % count] - angles[i], 360), 360f / count - 1, 360f / count + 1);
	}

	[Fact]
	public void PuffersSpreadTheirSpikesEvenlyAroundThem() {
		Transform player = Hunt(5, BossName.Krakhammer, new LevelData { enemyEliteEncountersVariation = -100 });
		Play.Input("wait 6");
		CrystalPuffer puffer = Loose<CrystalPuffer>("CrystalPuffer", player, 0, -3);
		List<BaseProjectile> spikes = new List<BaseProjectile>();
		for (float t = 0; t < 2 && spikes.Count == 0; t += Program.FrameTime) {
			Engine.Step(Program.FrameTime);
			spikes = Object.FindObjectsOfType<PufferProjectile>().Where(s => s.transform.parent == puffer.transform).Cast<BaseProjectile>().ToList();
		}
		SpreadEvenly(spikes, 8);
		// as they fly off
		for (float t = 0; t < 3 && spikes[0].transform.parent != null; t += Program.FrameTime)
			Engine.Step(Program.FrameTime);
		Assert.All(spikes, s => Assert.Null(s.transform.parent));
		SpreadEvenly(spikes, 8);
		Object.Destroy(puffer.transform.parent.gameObject);

		Play.Input("wait 2");
		PufferAIOld old = Loose<PufferAIOld>("PufferAIOld", player, 0, 4);
		spikes.Clear();
		for (float t = 0; t < 10 && spikes.Count == 0; t += Program.FrameTime) {
			Engine.Step(Program.FrameTime);
			spikes = Object.FindObjectsOfType<PufferProjectile>().Where(s => Vector3.Distance(s.transform.position, old.transform.position) < 2).Cast<BaseProjectile>().ToList();
		}
		SpreadEvenly(spikes, 8);
	}

	// A horned charger turns on the ship beside it and charges; the ship keeps out of its reach till the charge and the cooldown
	// (3 s) are over, then comes back beside it: once its charge wait (3 s) has run down it charges again.
	static void ChargesAgainAfterItsCooldown(string kind, int seed) {
		Transform player = Hunt(seed, BossName.Krakhammer, new LevelData { enemyEliteEncountersVariation = -100 });
		Play.Input("wait 6");
		BasePathFindingAI fish = Loose<BasePathFindingAI>(kind, player, 0, 6);
		for (float t = 0; t < 15 && !fish.isLookingAtPlayer; t += Program.FrameTime)
			Beside(player, fish.transform, 0, 6, Program.FrameTime);
		for (float t = 0; t < 15 && !fish.finishedCharge; t += Program.FrameTime)
			Beside(player, fish.transform, 0, 60, Program.FrameTime);
		Assert.True(fish.finishedCharge);
		Beside(player, fish.transform, 0, 60, 3.5f);
		Assert.False(fish.isLookingAtPlayer);
		bool charged = false;
		for (float t = 0; t < 4 && !charged; t += Program.FrameTime) {
			Beside(player, fish.transform, 0, 6, Program.FrameTime);
			charged = fish.isLookingAtPlayer;
		}
		Assert.True(charged, kind);
	}

	[Fact]
	public void IceChargersCoolDownOnceAfterACharge() {
		ChargesAgainAfterItsCooldown("CrystalIceCrusher", 7);
		ChargesAgainAfterItsCooldown("CrystalIcePoker", 7);
		ChargesAgainAfterItsCooldown("CrystalIcePiercer", 7);
	}

	[Fact]
	public void TheFrostPufferPuffsAgainOnlyOnceItsPuffIsOver() {
		Transform player = Hunt(5, BossName.Krakhammer, new LevelData { enemyEliteEncountersVariation = -100 });
		Play.Input("wait 6");
		CrystalFrostDaddyPuffer frost = Loose<CrystalFrostDaddyPuffer>("CrystalFrostDaddyPuffer", player, 0, 2);
		Beside(player, frost.transform, 0, 2, 0.5f);
		Assert.True(frost.animator.GetBool("isPuffing"));
		// puffing up (1.2 s), the frost beam (10 s), swimming off: its 8 s puff timer runs out meanwhile
		for (float t = 0.5f; t < 12; t += 0.1f) {
			Beside(player, frost.transform, 0, 2, 0.1f);
			if (t > 1.5f)
				Assert.False(frost.animator.GetBool("isPuffing"), "puffing again at " + t);
		}
	}

	[Fact]
	public void ALegacyChargerLetsTheShipGoWhenItLeavesItsRange() {
		Transform player = Hunt(6);
		Play.Input("wait 6");
		ChargerAI charger = Loose<ChargerAI>("ChargerAI", player, 0, 8);
		Play.Input("wait 3");
		// the ship flies far off behind it: it wanders instead of hunting the ship down
		player.position = charger.transform.TransformPoint(new Vector3(0, -60, 0));
		for (float t = 0; t < 12; t += Program.FrameTime) {
			Engine.Step(Program.FrameTime);
			Assert.False(charger.anim.GetBool("isCharging"));
		}
		Assert.True(Vector3.Distance(charger.transform.position, player.position) > 40);
	}
}
