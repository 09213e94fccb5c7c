using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class HuntTests {
	static PlayerController Ship { get { return GameObject.Find("Player").GetComponent<PlayerController>(); } }
	static SpearManager Spear { get { return GameObject.Find("Player").GetComponent<SpearManager>(); } }

	// The ship once it has landed in the Crystal biome and the sonar is up (till then, eight seconds, it can't move or shoot).
	static PlayerController Land() {
		Play.Fresh();
		Random.seed = 11;
		Engine.LoadScene("CrystalBiome");
		Play.Input("wait 8.5");
		return Ship;
	}

	// Items dropped next to the ship: the vacuum pulls each in and equips it (runes) or puts it on a belt (consumables).
	static void PickUp(params string[] items) {
		foreach (string item in items) {
			Object.Instantiate(Items.Get("ItemPrefab/" + item), Ship.transform.position + Vector3.right * 2, Quaternion.identity);
			Play.Input("wait 1");
		}
	}

	// In the inventory, moves what the equip slots hold into the empty bag slots from bag on (unequipping it).
	static void Unequip(int bag, params string[] slots) {
		Play.Input("press Inventory", "wait 0.9");
		for (int i = 0; i < slots.Length; i++)
			Play.Input("click " + slots[i], "click Inventory/InventorySlots/" + (bag + i));
		Play.Input("press Inventory", "wait 0.9");
	}

	// A fish x units right of the ship (mouse 1160 540 aims there once the camera has settled).
	static BasePathFindingAI Fish(string name, float x, float angle = 0) {
		GameObject fish = (GameObject)Object.Instantiate(global::Fish.Get(name), Ship.transform.position + Vector3.right * x, Quaternion.Euler(0, 0, angle));
		return fish.GetComponentInChildren<BasePathFindingAI>();
	}

	[Fact]
	public void AcceptingABountyLandsTheShipInItsBiomeWithTheObjectiveAndTheSavedState() {
		Play.Fresh();
		Random.seed = 3;
		Engine.LoadScene("Map");
		Play.Input("wait 2.5");
		GameObject.Find("MapCanvas").GetComponent<Inventory>().playerCredits = 250;
		Ship.health = 60;
		Play.Input("click BountyNode(Clone)", "wait 2");
		Assert.Equal(Global.currentLevelData.biomeType + "Biome", Application.loadedLevelName);
		Assert.Equal("Defeat " + Global.currentLevelData.bossName + " to claim your bounty!", GameObject.Find("Instructions").GetComponent<Text>().text);
		Assert.False(Ship.canMove);
		Play.Input("wait 6");
		Assert.InRange(Camera.main.orthographicSize, 8, 60);
		Play.Input("wait 3.5");
		Assert.True(Ship.canMove);
		Assert.Equal(7, Camera.main.orthographicSize, 2);
		Assert.Equal(new[] { 250, 60f }, new[] { Ship.credits, Ship.health });
		Play.Input("wait 2.5");
		Assert.Null(GameObject.Find("Instructions"));
	}

	[Fact]
	public void FlyingThrustsBoostsOnChargesAndStrayingTooFarForTooLongEndsAtTheMap() {
		PlayerController ship = Land();
		Play.Input("wait 10", "axis Horizontal 1", "wait 1");
		Assert.Equal(3, ship.boostCharges);
		Assert.InRange(ship.rigidBody2D.velocity.x, 7.9f, 8.01f);
		Play.Input("press Boost", "wait 0.1");
		Assert.Equal(new[] { 2, 14f }, new[] { ship.boostCharges, ship.currentMaxSpeed });
		Play.Input("wait 5.2");
		Assert.Equal(3, ship.boostCharges);
		Play.Input("hold Boost 0.8");
		Assert.Equal(new[] { 0, 24f }, new[] { ship.boostCharges, ship.currentMaxSpeed });
		// near the edge the ship is pushed back in; held in a corner past the warning distance, it is sent back to the Map
		Play.Input("axis Horizontal 0", "wait 2");
		ship.transform.position = new Vector3(90, 0, 0);
		ship.rigidBody2D.velocity = new Vector2(8, 0);
		Play.Input("wait 1");
		Assert.True(ship.rigidBody2D.velocity.x < 0);
		ship.transform.position = new Vector3(88, 88, 0);
		Play.Input("axis Horizontal 1", "axis Vertical 1", "wait 1");
		Assert.True(GameObject.Find("WarningTooFar").GetComponent<Image>().enabled);
		Play.Input("wait 4.5");
		Assert.Equal("Map", Application.loadedLevelName);
	}

	[Fact]
	public void ShootThrowsTheSpearWithItsRunesAndTheFormulaDamageHurtsTheFish() {
		Land();
		PickUp("SpearRunes/DamageRune2", "Consumables/BerserkerPotion");
		Play.Input("press q", "mouse 1160 540", "wait 1");
		BasePathFindingAI fish = Fish("CrystalPuffer", 8);
		Play.Input("press Shoot", "wait 0.3");
		SpearProjectile spear = Spear.spearThrown.GetComponent<SpearProjectile>();
		// (base 10 + rune 10) * (1 + berserker 1)
		Assert.Equal(40, spear.damage);
		Assert.NotNull(spear.GetComponent<DamageRune2>());
		Play.Input("wait 0.3");
		Assert.True(spear.hasHit && fish.maxHealth - fish.currentHealth >= 32 && fish.maxHealth - fish.currentHealth <= 48);
	}

	[Fact]
	public void TheHarpoonChargesThreeLevelsHooksAWeakPointAndRipsItOff() {
		Land();
		Play.Input("mouse 1160 540", "wait 1", "hold ShootHarpoon 0.6", "wait 0.3");
		HarpoonProjectile harpoon = Spear.harpoonThrown.GetComponent<HarpoonProjectile>();
		Assert.Equal(new[] { 20f, 400 }, new[] { harpoon.damage, harpoon.knockBack });
		Play.Input("press ShootHarpoon", "wait 1.5");
		Assert.True(Spear.harpoonThrown == null);
		Play.Input("hold ShootHarpoon 2.6", "wait 0.3");
		harpoon = Spear.harpoonThrown.GetComponent<HarpoonProjectile>();
		Assert.Equal(new[] { 30f, 800 }, new[] { harpoon.damage, harpoon.knockBack });
		Play.Input("press ShootHarpoon", "wait 1.5");
		// fully charged into an Ice Piercer swimming away: its weak point breaks, and reeling in rips it off
		Input.Hold("ShootHarpoon", true);
		Play.Input("wait 4.4");
		BasePathFindingAI fish = Fish("CrystalIcePiercer", 5, -90);
		Play.Input("wait 0.2");
		Input.Hold("ShootHarpoon", false);
		Play.Input("wait 0.4");
		harpoon = Spear.harpoonThrown.GetComponent<HarpoonProjectile>();
		WeakPoint hooked = harpoon.weakPoint.GetComponent<WeakPoint>();
		Assert.True(harpoon.knockBack == 1200 && hooked.hasBeenDestroyed && Ship.isHarpooning);
		float health = fish.currentHealth;
		Play.Input("press ShootHarpoon", "wait 0.1");
		Assert.True(!hooked.gameObject.activeSelf && Array.Find(Object.FindObjectsOfType<WeakPoint>(), w => w.isRippedOff).hasBeenRipped);
		Assert.True(fish.currentHealth < health && fish.harpoonSpeed == 1);
	}

	[Fact]
	public void SpearRunesChangeTheSpearWhileEquippedAndOnTheThrownSpear() {
		Land();
		PickUp("SpearRunes/DamageRune3", "SpearRunes/AttackSpeedRune2", "SpearRunes/BigSpearRune", "SpearRunes/BloodSpear1");
		Assert.Equal(new[] { 35, 0.25f / 1.8f, 0.5f / 1.8f, 0.5f }, new[] { Spear.flatDamageBonus, Spear.spearReleaseTimer, Spear.spearCooldownTimer, Spear.sizeModifier });
		Unequip(0, "RuneSlot1", "RuneSlot2", "RuneSlot3", "RuneSlot4");
		Assert.Equal(new[] { 0, 0.25f, 0.5f, 0 }, new[] { Spear.flatDamageBonus, Spear.spearReleaseTimer, Spear.spearCooldownTimer, Spear.sizeModifier });
		Assert.IsType<EmptyRune>(Spear.rune[0]);
		// on the thrown spear: sniper speed, knock-back, ice and poison (a tier 2 rune acts as tier 1 there)
		PickUp("SpearRunes/SniperShotRune1", "SpearRunes/KnockBackRune1", "SpearRunes/IceRune2", "SpearRunes/PoisonRune1");
		Play.Input("mouse 1160 540", "wait 1", "press Shoot", "wait 0.5");
		SpearProjectile spear = Spear.spearThrown.GetComponent<SpearProjectile>();
		Assert.Equal(new[] { 36, 20, 400, 5, 0.2f, 5, 2f }, new[] { spear.speed, spear.damage, spear.knockBack, spear.iceDamage, spear.slowAmount, spear.numberOfPoisonTicks, spear.poisonDamage });
		// split shot into four, a flame trail, a fire burst on a hit (and a chance of a critical hit)
		Unequip(4, "RuneSlot1", "RuneSlot2", "RuneSlot3", "RuneSlot4");
		PickUp("SpearRunes/FireRune1", "SpearRunes/SplitShotRune3", "SpearRunes/FlameTrailRune", "SpearRunes/CritShotRune1");
		BasePathFindingAI fish = Fish("CrystalPuffer", 8);
		Play.Input("press Shoot", "wait 0.6");
		Assert.Equal(4, Object.FindObjectsOfType<SpearProjectile>().Length);
		Assert.True(Object.FindObjectOfType<FireDamage>() != null && Object.FindObjectOfType<FireRuneExplosion>() != null && fish.currentHealth < fish.maxHealth);
	}

	[Fact]
	public void ShipRunesChangeTheShipWhileEquippedAndUndoItOnUnequip() {
		PlayerController ship = Land();
		// the rune of travel adds speed while no spear is out
		PickUp("ShipRunes/SpeedRune2", "ShipRunes/HealthRune1", "ShipRunes/BoostCooldown3", "ShipRunes/RuneOfTravel");
		Assert.Equal(new[] { 50, 13, 150, 150, 2.5f }, new[] { ship.acceleration, ship.maxSpeed, ship.maxHealth, ship.health, ship.boostCooldown });
		Play.Input("mouse 1160 540", "press Shoot", "wait 0.4");
		Assert.Equal(new[] { 29, 9.5f }, new[] { ship.acceleration, ship.maxSpeed });
		Unequip(0, "BoatRuneSlot4", "BoatRuneSlot3", "BoatRuneSlot2", "BoatRuneSlot1");
		Assert.Equal(new[] { 20, 8, 100, 100, 5f }, new[] { ship.acceleration, ship.maxSpeed, ship.maxHealth, ship.health, ship.boostCooldown });
		// the ice trail drops pieces behind the moving ship, the fireball rune sends out a fireball every 12 s
		PickUp("ShipRunes/BloodBoost", "ShipRunes/GuardianAngel", "ShipRunes/IceTrail2", "ShipRunes/Fireball1");
		Assert.True(ship.isBloodBoosting && ship.guardianAngel);
		Assert.Equal(new[] { 2, 2, 3f }, new[] { ship.iceShardLife, ship.iceTrailLength, ship.iceTrailDamage });
		Play.Input("axis Vertical 1", "wait 0.5");
		IceTrailDamage ice = Object.FindObjectOfType<IceTrailDamage>();
		Assert.Equal(new[] { 3, 2f }, new[] { ice.iceDamage, ice.lifeTime });
		Play.Input("axis Vertical 0", "wait 7.5");
		Assert.NotNull(Object.FindObjectOfType<FireEnchantedBehavior>());
		Unequip(4, "BoatRuneSlot4", "BoatRuneSlot3", "BoatRuneSlot2", "BoatRuneSlot1");
		Assert.Equal(new[] { 20, 8, 100, 0f }, new[] { ship.acceleration, ship.maxSpeed, ship.maxHealth, ship.iceShardLife });
		Assert.False(ship.isBloodBoosting || ship.guardianAngel);
	}

	[Fact]
	public void QAndEUseTheFirstItemOfEachBeltForItsTimeAndTheBeltMovesUp() {
		PlayerController ship = Land();
		ship.TakeDamage(70);
		PickUp("Consumables/RepairShip2", "Consumables/DamageReduction1", "Consumables/Steroids1");
		Inventory inventory = GameObject.Find("GameCanvas").GetComponent<Inventory>();
		Play.Input("press q");
		Assert.True(ship.health == 80 && inventory.beltOne[0].name == "Steroids1(Clone)");
		Play.Input("press e", "press q");
		Assert.Equal(new[] { 0.4f, 20 }, new[] { ship.damageReduction, Spear.flatDamageBonus });
		Assert.Null(inventory.beltOne[0]);
		Play.Input("wait 10.5");
		Assert.Equal(new[] { 0f, 0 }, new[] { ship.damageReduction, Spear.flatDamageBonus });
	}

	[Fact]
	public void ABombFromTheBeltBurstsOnAFishAndShowsItsDamage() {
		Land();
		PickUp("Consumables/Bombs1");
		Play.Input("press q", "wait 1.9");
		// a fish where a bomb is about to burst, at the end of its two seconds
		BasePathFindingAI fish = Fish("CrystalIcePiercer", 0);
		fish.transform.position = Object.FindObjectOfType<BombBehavior>().transform.position;
		Play.Input("wait 0.2");
		Assert.True(fish.currentHealth < fish.maxHealth);
		Assert.NotNull(GameObject.Find("DamageText(Clone)"));
	}

	[Fact]
	public void AHitCostsHealthThenTwoSecondsOfSafetyAndAtNoHealthTheHuntEnds() {
		PlayerController ship = Land();
		ship.TakeDamage(30);
		ship.TakeDamage(30);
		Assert.Equal(70, ship.health);
		Play.Input("wait 2.1");
		ship.TakeDamage(200);
		Play.Input("wait 4.5");
		Assert.Equal(GameObject.Find("GameCanvas").GetComponent<ScoreManager>().GameOverSprite, GameObject.Find("ScoreScreen/Header").GetComponent<Image>().sprite);
		Assert.True(ship.levelOver && ship.rigidBody2D.velocity == Vector2.zero);
	}

	[Fact]
	public void BoostNeedsAChargeTheWarningClearsOnReturnAndTheExitStationLeadsToTheMap() {
		// blood boost: charges come back every half second, each boost stage costs a third of a point of health
		PlayerController ship = Land();
		PickUp("ShipRunes/BloodBoost");
		Play.Input("wait 4", "hold Boost 1", "press Boost");
		Assert.Equal(new[] { 0, 100 - 0.33f - 0.33f - 0.33f }, new[] { ship.boostCharges, ship.health });
		Play.Input("wait 2");
		Assert.Equal(1, ship.boostCharges);
		ship.transform.position = new Vector3(88, 88, 0);
		Play.Input("axis Horizontal 1", "axis Vertical 1", "wait 1", "axis Horizontal 0", "axis Vertical 0", "wait 3");
		Assert.False(GameObject.Find("WarningTooFar").GetComponent<Image>().enabled);
		Play.Input("wait 3");
		Assert.Equal("CrystalBiome", Application.loadedLevelName);
		ship.transform.position = GameObject.Find("HyperdriveStationExit").transform.position + Vector3.up * 5;
		Play.Input("axis Vertical -1", "wait 1");
		Assert.False(ship.canMove);
		Play.Input("axis Vertical 0", "wait 5");
		Assert.Equal("Map", Application.loadedLevelName);
	}

	[Fact]
	public void ReductionLessensHitsStunFreezeAndPoisonLastTheirTimeAndTheGuardianAngelMayRevive() {
		PlayerController ship = Land();
		PickUp("Consumables/DamageReduction3", "ShipRunes/GuardianAngel");
		Play.Input("press q");
		ship.TakeDamage(40);
		Assert.Equal(90, ship.health);
		ship.startStun(1, 0.5f, 0);
		Assert.True(ship.isStunned && ship.slowAmount == 0.5f);
		Play.Input("wait 2.1");
		Assert.False(ship.isStunned);
		ship.startFreeze(1.5f, 0.5f, 8);
		Assert.Equal(new[] { 88, 0.5f }, new[] { ship.health, ship.slowAmount });
		Play.Input("wait 2.1");
		Assert.Equal(1, ship.slowAmount);
		// the frost's blue tint goes with it
		Assert.All(ship.GetComponentsInChildren<SpriteRenderer>(), r => Assert.Equal(Color.white, r.color));
		ship.startPoison(3, 4);
		Assert.Equal(87, ship.health);
		// a killing blow: the angel revives the ship (70 %) and stops time for five seconds
		Play.Input("wait 2.1");
		Random.seed = 3;
		ship.TakeDamage(1000);
		Assert.InRange(ship.health, 1, 200);
		Assert.Equal(0, Time.timeScale);
		Play.Input("wait 7.2");
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void AShortHarpoonTapOrAnEmptyBeltDoesNothingAndTimedItemsWearOff() {
		PlayerController ship = Land();
		Play.Input("hold ShootHarpoon 0.3", "wait 0.5", "press q", "press e");
		Assert.True(Spear.harpoonThrown == null);
		PickUp("Consumables/ManisWatch", "Consumables/Warp");
		Assert.Equal(1, Time.timeScale);
		Play.Input("press q");
		Assert.Equal(0.5f, Time.timeScale);
		Play.Input("wait 10.2");
		Assert.Equal(1, Time.timeScale);
		Vector3 target = Camera.main.ScreenToWorldPoint(new Vector3(1400, 300, 0));
		Play.Input("mouse 1400 300", "press e");
		Assert.InRange(Vector2.Distance(target, ship.transform.position), 0, 0.5f);
	}

	[Fact]
	public void BigSpearShrinksBackGrievousWoundsAddsOnceSplitsStepEvenlyAndTheFlameTrailBurnsOut() {
		PlayerController ship = Land();
		PickUp("SpearRunes/BigSpearRune");
		Assert.Equal(1.5f, Spear.spearHeld.transform.localScale.x);
		Unequip(0, "RuneSlot1");
		Assert.Equal(Vector3.one, Spear.spearHeld.transform.localScale);
		// grievous wounds: (health / max health) / 1.5 once, however long the spear flies
		PickUp("SpearRunes/GrievousWounds1");
		Play.Input("mouse 1160 540", "wait 1", "press Shoot", "wait 0.6");
		Assert.Equal(10 + 1 / 1.5f, Spear.spearThrown.GetComponent<SpearProjectile>().damage, 3);
		// four splits, each a step (3 degrees) further out than the last on alternate sides: -3, +6, -9, +12
		Unequip(1, "RuneSlot1");
		PickUp("SpearRunes/SplitShotRune3");
		Play.Input("press Shoot", "wait 0.6");
		float[] angles = Array.ConvertAll(Array.FindAll(Object.FindObjectsOfType<SpearProjectile>(), s => s.GetComponent<SplitShotRune3>() != null), s => Mathf.Atan2(s.direction.y, s.direction.x) * Mathf.Rad2Deg);
		Array.Sort(angles);
		Assert.Equal(new[] { 6f, 9, 6 }, new[] { Mathf.Round(angles[1] - angles[0]), Mathf.Round(angles[2] - angles[1]), Mathf.Round(angles[3] - angles[2]) });
		// the flame trail's burning head goes a few seconds after the spear
		Unequip(2, "RuneSlot1");
		PickUp("SpearRunes/FlameTrailRune");
		Play.Input("press Shoot", "wait 0.6");
		Assert.NotNull(GameObject.Find("FlameTrailHead(Clone)"));
		Play.Input("wait 9");
		Assert.Null(GameObject.Find("FlameTrailHead(Clone)"));
	}

	[Fact]
	public void BombAndMjolnirHitEachFishForTheirOwnDamageAndTheShipInTheBlastHurtsNoFish() {
		PlayerController ship = Land();
		PickUp("Consumables/Bombs1", "Consumables/Mjolnir");
		Play.Input("press q", "wait 1.9");
		// two fish where a bomb bursts, the first at its last point of health, the second with health to spare
		Vector3 burst = Object.FindObjectOfType<BombBehavior>().transform.position;
		BasePathFindingAI weak = Fish("CrystalIcePiercer", 0), strong = Fish("CrystalIcePiercer", 0);
		weak.transform.position = strong.transform.position = burst;
		Engine.Step(Program.FrameTime);
		weak.currentHealth = 1;
		strong.currentHealth = 1000;
		while (Object.FindObjectOfType<FireRuneExplosion>() == null)
			Engine.Step(Program.FrameTime);
		Engine.Step(Program.FrameTime);
		float health = strong.currentHealth;
		Assert.True(weak.currentHealth <= 0 && health < 1000);
		// the ship flying into the blast hurts nothing that was hit before, nor shows damage
		int texts = Object.FindObjectsOfType<DestroyOnTime>().Length;
		ship.transform.position = burst;
		Play.Input("wait 0.05");
		Assert.Equal(new[] { health, texts }, new[] { strong.currentHealth, Object.FindObjectsOfType<DestroyOnTime>().Length });
		// Mjolnir strikes the fish on screen: the second takes its own 50 (+-20 %) after the first one dies; the prefab stays put
		Vector3 view = Camera.main.transform.position;
		weak = Fish("CrystalPuffer", 0);
		strong = Fish("CrystalPuffer", 0);
		weak.transform.position = strong.transform.position = new Vector3(view.x, view.y, 0);
		Engine.Step(Program.FrameTime);
		weak.currentHealth = 1;
		Play.Input("press e", "wait 0.1");
		Assert.True(weak.currentHealth <= 0);
		Assert.InRange(strong.maxHealth - strong.currentHealth, 40, 60);
		Assert.Equal(Vector3.zero, ((GameObject)Resources.Load("MjolnirEffect")).transform.position);
	}
}
