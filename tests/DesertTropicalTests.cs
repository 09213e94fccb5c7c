using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class DesertTropicalTests {
	// A hunt in a biome behind the demo limit: its scene loaded as the game loads it once that bounty is picked.
	static PlayerController Hunt(BiomeType biome, int seed) {
		Play.Fresh();
		Random.seed = seed;
		Global.Init();
		Global.currentLevelData = new LevelData(2, biome);
		Engine.LoadScene(biome + "Biome");
		return GameObject.Find("Player").GetComponent<PlayerController>();
	}

	// A fish let loose in the scene (as the spawn controller does), x, y from the ship.
	static T Loose<T>(string prefab, PlayerController ship, float x, float y) where T : Component {
		GameObject go = (GameObject)Object.Instantiate(DesertTropicalFish.Get(prefab), ship.transform.position + new Vector3(x, y, 0), Quaternion.identity);
		return go.GetComponentInChildren<T>();
	}

	// the live ones: a fish still carried in a sack has its AI switched off
	static int Count<T>() where T : Object {
		return Object.FindObjectsOfType<T>().Count(o => !(o is Behaviour b) || b.enabled);
	}

	static void Kill(BasePathFindingAI fish) {
		fish.RecieveDamage(fish.currentHealth, fish.gameObject, null);
	}

	static string[] Kinds() {
		return GameObject.Find("EnemySpawnController").GetComponent<EnemySpawnController>().enemyTypes.Select(t => t.name).ToArray();
	}

	[Fact]
	public void QueenVerminessHuntsTheShipHatchesBroodlingsInFrontOfItAndHerDeathWinsTheHunt() {
		PlayerController ship = Hunt(BiomeType.Desert, 3);
		Assert.Equal(DesertTropicalFish.desert.Select(n => n + "Spawner"), Kinds());
		Play.Input("wait 5.5");
		DesertElderFish1 queen = Object.FindObjectOfType<DesertElderFish1>();
		Assert.Equal("Queen Verminess", queen.name);
		Assert.True(queen.isBoss);
		Assert.InRange(Vector2.Distance(queen.transform.position, ship.transform.position), 40, 70);
		// she chases the ship down; with it in front of her, once she has landed, two broodlings come out of her mouth
		for (int i = 0; i < 30 && Count<Beetleling>() == 0; i++)
			Play.Input("wait 1");
		Play.Input("wait 1");
		Assert.True(queen.playerIsInFront);
		Assert.Equal(2, Count<Beetleling>());
		Assert.True(ship.health < 100);

		Kill(queen);
		Play.Input("wait 0.1");
		// her sack bursts with two more
		Assert.Equal(4, Count<Beetleling>());
		Play.Input("wait 10");
		Assert.True(ScoreManager.hasWon);
		Assert.Equal(" 3000", GameObject.Find("BossBounty").GetComponent<Text>().text);
		Assert.NotNull(GameObject.Find("ContinueButton"));
	}

	[Fact]
	public void ASpidersWebHurtsTheShipAndADyingBeetleKingsExplosionStunsIt() {
		PlayerController ship = Hunt(BiomeType.Desert, 1);
		Play.Input("wait 5");
		// the spider stands over the ship, which keeps under its spinneret: once it starts its attack (within 5 s) its first web
		// drops onto it
		DesertSpider spider = Loose<DesertSpider>("DesertSpider", ship, 0, 1.2f);
		for (float t = 0; t < 5.5f && ship.health == 100; t += Program.FrameTime) {
			ship.transform.position = spider.dropTransform.position;
			Engine.Step(Program.FrameTime);
		}
		Assert.Equal(1, Count<SpiderWebProjectile>());
		Assert.Equal(95, ship.health);
		Assert.True(ship.recieveDamageTimer > 1.5f);
		// while the ship flashes the next webs do nothing
		Play.Input("wait 1");
		Assert.True(Count<SpiderWebProjectile>() > 1);
		Assert.Equal(95, ship.health);

		BeetleKing king = Loose<BeetleKing>("BeetleKing", ship, 0, 0);
		Play.Input("wait 0.1");
		Kill(king);
		Play.Input("wait 0.1");
		DealStun stun = GameObject.Find("Explosion").GetComponent<DealStun>();
		Assert.True(ship.isStunned);
		Assert.Equal(0, ship.slowAmount);
		// a second touch while stunned stacks nothing; what isn't the ship is ignored
		stun.gameObject.SendMessage("OnTriggerEnter2D", ship.GetComponent<Collider2D>());
		stun.gameObject.SendMessage("OnTriggerEnter2D", GameObject.Find("SonarSweep").GetComponent<Collider2D>());
		Assert.Equal(0, ship.slowAmount);
		Play.Input("wait 0.3");
		Assert.False(ship.isStunned);
		Assert.Equal(1, ship.slowAmount);
		Assert.Equal(95, ship.health);
	}

	[Fact]
	public void DesertFishBiteWithTheirHornsShareTheirSegmentsWoundsAndSpit() {
		PlayerController ship = Hunt(BiomeType.Desert, 1);
		Play.Input("wait 5");
		// the caterpillar's horns hurt as much as the fish does, and throw the ship back
		DesertCatapillar cat = Loose<DesertCatapillar>("DesertCatapillar", ship, -0.5f, -1.4f);
		Play.Input("wait 0.1");
		Assert.Equal("Sandspewer", cat.name);
		Assert.Equal(cat.fishDamage, cat.rightHorn.damage);
		Assert.Equal(1000, cat.rightHorn.playerKnockback);
		Assert.InRange(ship.health, 100 - (int)(cat.fishDamage * 1.2f), 100 - (int)(cat.fishDamage * 0.8f));
		float hurt = ship.health;

		// a spear in one of the centipede's segments wounds them all, and the centipede once
		DesertCentipede centipede = Loose<DesertCentipede>("DesertCentipede", ship, 30, 0);
		Play.Input("wait 0.2");
		ConnectedWeakPoint[] segments = centipede.GetComponentsInChildren<ConnectedWeakPoint>();
		float segment = segments[0].health, health = centipede.currentHealth;
		centipede.RecieveDamage(10, segments[1].gameObject, null);
		Play.Input("wait 0.1");
		Assert.Equal(3, segments.Length);
		Assert.All(segments, s => Assert.Equal(segment - 10, s.health));
		Assert.Equal(health - 10, centipede.currentHealth);

		// the spiderling spits its venom at the ship when its shot timer runs out
		DesertSpiderling spiderling = Loose<DesertSpiderling>("DesertSpiderling", ship, 0, 8);
		Play.Input("wait 5.6");
		BaseProjectile venom = GameObject.Find("DesertVenom(Clone)").GetComponent<BaseProjectile>();
		Assert.Equal(spiderling.projectileDamage, venom.damage);
		Assert.True(Vector2.Dot(venom.direction, ship.transform.position - spiderling.transform.position) > 0);
		Assert.True(ship.health < hurt);
	}

	[Fact]
	public void BeetlesHatchBroodlingsNearTheShipAndTheQueenBeetleCarriesHersInside() {
		PlayerController ship = Hunt(BiomeType.Desert, 1);
		Play.Input("wait 5");
		BeetleQueen queen = Loose<BeetleQueen>("BeetleQueen", ship, -25, 0);
		Play.Input("wait 0.1");
		Assert.Equal(0, Count<Beetleling>());
		Kill(queen);
		Play.Input("wait 0.1");
		Assert.Equal(2, Count<Beetleling>());
		Assert.True(queen.gutParts.activeSelf);
		Assert.False(queen.gutSkin.activeSelf);

		// the king hatches one when the ship has been within 6 of it for 10 s
		BeetleKing king = Loose<BeetleKing>("BeetleKing", ship, 0, 4);
		Play.Input("wait 10.5");
		Assert.Equal(2, Count<Beetleling>());
		Assert.True(king.headAnimator.GetBool("OpenMouth"));
		Play.Input("wait 1");
		Assert.Equal(3, Count<Beetleling>());
		Beetleling baby = Object.FindObjectsOfType<Beetleling>().OrderBy(b => Vector2.Distance(b.transform.position, king.transform.position)).First();
		Assert.True(baby.isChasingAfterPlayer);
	}

	[Fact]
	public void TheSideTriggersTellTheBeetlesWhereTheShipIsAndForgetItWhenItLeaves() {
		PlayerController ship = Hunt(BiomeType.Desert, 1);
		Play.Input("wait 5.5");
		Collider2D hull = ship.GetComponent<Collider2D>(), sweep = GameObject.Find("SonarSweep").GetComponent<Collider2D>();
		DesertElderFish1 queen = Object.FindObjectOfType<DesertElderFish1>();
		DesertElderCollider1[] sides = queen.GetComponentsInChildren<DesertElderCollider1>();
		for (int i = 0; i < 4; i++) {
			sides[i].gameObject.SendMessage("OnTriggerEnter2D", sweep);
			Assert.False(queen.playerIsInFront || queen.playerIsInBack || queen.playerIsInLeft || queen.playerIsInRight);
			sides[i].gameObject.SendMessage("OnTriggerEnter2D", hull);
			Assert.Equal(new[] { i == 0, i == 1, i == 2, i == 3 }, new[] { queen.playerIsInFront, queen.playerIsInBack, queen.playerIsInLeft, queen.playerIsInRight });
			sides[i].gameObject.SendMessage("OnTriggerExit2D", hull);
			Assert.False(queen.playerIsInFront || queen.playerIsInBack || queen.playerIsInLeft || queen.playerIsInRight);
		}
		BeetleKing king = Loose<BeetleKing>("BeetleKing", ship, 30, 0);
		DesertBeetleKingColliderNotifier[] ends = king.GetComponentsInChildren<DesertBeetleKingColliderNotifier>();
		ends[0].gameObject.SendMessage("OnTriggerEnter2D", hull);
		Assert.True(king.playerIsInFront && !king.playerIsInBack);
		ends[1].gameObject.SendMessage("OnTriggerEnter2D", hull);
		Assert.True(king.playerIsInBack && !king.playerIsInFront);
		ends[1].gameObject.SendMessage("OnTriggerExit2D", hull);
		Assert.False(king.playerIsInFront || king.playerIsInBack);
	}

	[Fact]
	public void QueenVerminessKeepsTheShipInTheTriggerItMovedIntoWhenItLeavesTheOneBeside() {
		PlayerController ship = Hunt(BiomeType.Desert, 1);
		Play.Input("wait 5.5");
		Collider2D hull = ship.GetComponent<Collider2D>();
		DesertElderFish1 queen = Object.FindObjectOfType<DesertElderFish1>();
		DesertElderCollider1[] sides = queen.GetComponentsInChildren<DesertElderCollider1>();
		// from her right side round to her front: the front's enter comes while the ship still touches the right side
		sides[3].gameObject.SendMessage("OnTriggerEnter2D", hull);
		sides[0].gameObject.SendMessage("OnTriggerEnter2D", hull);
		sides[3].gameObject.SendMessage("OnTriggerExit2D", hull);
		Assert.True(queen.playerIsInFront && !queen.playerIsInRight);
		// and from her back to her left side
		sides[1].gameObject.SendMessage("OnTriggerEnter2D", hull);
		sides[2].gameObject.SendMessage("OnTriggerEnter2D", hull);
		sides[1].gameObject.SendMessage("OnTriggerExit2D", hull);
		Assert.True(queen.playerIsInLeft && !queen.playerIsInBack && !queen.playerIsInFront);
	}

	[Fact]
	public void BeetlesLetLooseTurnToTheirHeadingAtTheirSwagsPace() {
		PlayerController ship = Hunt(BiomeType.Desert, 1);
		Play.Input("wait 5");
		BeetleKing king = Loose<BeetleKing>("BeetleKing", ship, 30, 0);
		BeetleQueen queen = Loose<BeetleQueen>("BeetleQueen", ship, -30, 0);
		Play.Input("wait 0.3");
		// one swag eases the turn from 0.5 towards 2.1 (the king, at 1 a second) or 2.5 (the queen, at 2 a second)
		float kingTurn = 2.1f - 1.6f * System.MathF.Exp(-0.3f), queenTurn = 2.5f - 2 * System.MathF.Exp(-0.6f);
		Assert.InRange(king.lookAtHeadingSpeed, kingTurn - 0.05f, kingTurn + 0.05f);
		Assert.InRange(queen.lookAtHeadingSpeed, queenTurn - 0.05f, queenTurn + 0.05f);
	}

	[Fact]
	public void JungleFrogsHopThenLashTheirTongueAndWormsSpitFromTheEndTheShipIsAt() {
		PlayerController ship = Hunt(BiomeType.Tropical, 2);
		Assert.Equal(DesertTropicalFish.tropical.Select(n => n + "Spawner"), Kinds());
		Play.Input("wait 5");
		// the frog hops to a spot near the ship, lands heavy and slow, then (the ship within 9) lashes its tongue
		JungleFrogSmall frog = Loose<JungleFrogSmall>("JungleFrogSmall", ship, 0, 6);
		Play.Input("wait 1.5");
		Assert.Equal(frog.hopSpeed, frog.maxSpeed);
		for (int i = 0; i < 20 && !frog.animator.GetBool("Attacking"); i++)
			Play.Input("wait 0.5");
		Assert.True(frog.animator.GetBool("Attacking"));
		Assert.Equal(frog.landSpeed, frog.maxSpeed);
		Assert.InRange(Vector2.Distance(frog.transform.position, ship.transform.position), 0, 9);
		Kill(frog);

		// the worm comes at the ship head first (its front trigger finds it), turns about, spits ahead and is pushed back
		JungleWormSmall worm = Loose<JungleWormSmall>("JungleWormSmall", ship, 0, -5);
		bool front = false, back = false;
		for (int i = 0; i < 120 && GameObject.Find("JungleSpit(Clone)") == null; i++) {
			Play.Input("wait 0.03");
			front |= worm.playerIsInFront;
			back |= worm.playerIsInBack;
		}
		Assert.True(front && !back);
		Play.Input("wait 0.1");
		BaseProjectile spit = GameObject.Find("JungleSpit(Clone)").GetComponent<BaseProjectile>();
		Vector2 ahead = (worm.frontPoint.position - worm.transform.position).normalized;
		Assert.Equal(worm.projectileDamage, spit.damage);
		Assert.True(Vector2.Dot(spit.direction, ahead) > 0.9f);
		Assert.True(Vector2.Dot(worm.GetComponent<Rigidbody2D>().velocity, ahead) < -1);
	}

	[Fact]
	public void ALargeWormSpitsFromAllThreeSegmentsAtAShipBehindItAndItsTriggersIgnoreOtherThings() {
		PlayerController ship = Hunt(BiomeType.Tropical, 1);
		Play.Input("wait 5");
		// it starts with the ship behind it: it turns to it, opens its three segments and spits from each at once
		JungleWormLarge worm = Loose<JungleWormLarge>("JungleWormLarge", ship, 0, 5);
		Play.Input("wait 2");
		BaseProjectile[] spit = Object.FindObjectsOfType<BaseProjectile>().Where(p => p.name == "JungleSpit(Clone)").ToArray();
		Assert.Equal(3, spit.Length);
		Assert.All(spit, p => Assert.Equal(worm.projectileDamage, p.damage));
		Assert.Equal(100 - worm.projectileDamage, ship.health);
		// only the ship counts for its end triggers, and leaving one clears both
		JungleWormCheckFrontAndBack3[] ends = worm.GetComponentsInChildren<JungleWormCheckFrontAndBack3>();
		Collider2D hull = ship.GetComponent<Collider2D>();
		ends[0].gameObject.SendMessage("OnTriggerExit2D", hull);
		ends[1].gameObject.SendMessage("OnTriggerEnter2D", GameObject.Find("SonarSweep").GetComponent<Collider2D>());
		Assert.False(worm.playerIsInFront || worm.playerIsInBack);
		ends[1].gameObject.SendMessage("OnTriggerEnter2D", hull);
		Assert.True(worm.playerIsInBack && !worm.playerIsInFront);
		ends[1].gameObject.SendMessage("OnTriggerExit2D", hull);
		Assert.False(worm.playerIsInFront || worm.playerIsInBack);
	}

	[Fact]
	public void TheSpiderSoonStartsItsAttackSpitsVenomAndItsWebsSlowToHalfSpeed() {
		PlayerController ship = Hunt(BiomeType.Desert, 2);
		Play.Input("wait 5");
		DesertSpider spider = Loose<DesertSpider>("DesertSpider", ship, 0, 10);
		bool spat = false;
		for (int i = 0; i < 160 && !spat; i++) {
			Play.Input("wait 0.1");
			spat = Object.FindObjectsOfType<BaseProjectile>().Any(p => p.name.StartsWith("DesertVenom"));
		}
		Assert.True(spat);
		Assert.True(Count<SpiderWebProjectile>() > 1);
		// a web slows down to half the speed it was dropped with, and keeps that
		foreach (SpiderWebProjectile web in Object.FindObjectsOfType<SpiderWebProjectile>())
			Assert.InRange(web.speed, 4.5f, 10);
	}
}
