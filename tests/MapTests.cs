using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MapTests {
	// The program starts on scene with the save a hunt left.
	internal static void Start(string scene, Global.GameData save) {
		Play.Fresh();
		using (FileStream file = File.Create(Path.Combine(Application.persistentDataPath, "playerInfo1.dat")))
			new BinaryFormatter().Serialize(file, save);
		Engine.LoadScene(scene);
	}

	static BountyNode[] Nodes() {
		return UnityEngine.Object.FindObjectsOfType<BountyNode>();
	}

	static Transform Find(string path) {
		return GameObject.Find(path).transform;
	}

	static string Text(string path) {
		return Find(path).GetComponent<Text>().text;
	}

	static BasePickup ShopItem(int slot) {
		return Find("ShopSlots/" + slot).GetComponentInChildren<BasePickup>();
	}

	// One step of the D-pad: pushed for a frame, then let go until it may step again.
	static void Pad(string axis, int direction) {
		Play.Input("axis " + axis + " " + direction, "wait 0.03", "axis " + axis + " 0", "wait 0.4");
	}

	[Fact]
	public void MapShowsNewCrystalBountiesOnTheRingWithTheirStatsCards() {
		UnityEngine.Random.seed = 1;
		Play.Fresh("Map");
		Play.Input("wait 1");
		BountyNode[] nodes = Nodes();
		Assert.InRange(nodes.Length, 2, 3);
		for (int i = 0; i < 4; i++)
			Assert.Equal(i < nodes.Length, Find("BountyList").GetChild(i).gameObject.activeSelf);
		foreach (BountyNode node in nodes) {
			LevelData bounty = node.levelData;
			Assert.Equal(BiomeType.Crystal, bounty.biomeType);
			// on the ring spacing * level + initialSpacing around the map, at least interNodeSpacing from the others
			Assert.InRange(node.transform.localPosition.magnitude, 299.9f, 300.1f);
			Assert.All(nodes, other => Assert.True(other == node || Vector3.Distance(other.transform.position, node.transform.position) >= 170));
			string[] card = new[] { "Reward", "Biome", "Boss", "DiffMods", "DifficultyLevel" }.Select(t => node.bountyStats.transform.Find(t).GetComponent<Text>().text).ToArray();
			Assert.Equal(new[] { "Bounty\n6000", "Crystal", bounty.bossName.ToString(), bounty.GetDiffMods(), bounty.bossName == BossName.Glasslasher ? "2" : "1" }, card);
		}
	}

	[Fact]
	public void ClickingANodeTakesItsBountyRivalsClaimOrKeepTheRestAndItsBiomeLoads() {
		UnityEngine.Random.seed = 2;
		Play.Fresh("Map");
		Play.Input("wait 2.5");  // the doors are open
		BountyNode[] nodes = Nodes();
		Play.Input("click BountyNode(Clone)#2");
		BountyNode taken = nodes.Single(n => n.levelData.conquererName == "Old Man");
		Assert.Same(nodes[1], taken);
		Assert.True(taken.levelData.hasBeenConquered);
		Assert.Same(taken.levelData, Global.currentLevelData);
		Assert.Equal(2, Global.currentLevel);
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "playerInfo1.dat")));
		// every other bounty is kept for the next visit or claimed by a rival; each of the three rivals scores one,
		// on a bounty made for it when too few were left
		LevelData[] claimed = Global.conqueredBountyQueue.Where(b => b != taken.levelData).ToArray();
		Assert.Equal(new[] { "Emerald Jones", "Rade Lawson", "Xezemoth" }, claimed.Select(b => b.conquererName).OrderBy(n => n));
		foreach (BountyNode other in nodes.Where(n => n != taken))
			Assert.True(Global.bountyQueue.Contains(other.levelData) != claimed.Contains(other.levelData));
		foreach (LevelData bounty in claimed) {
			Assert.InRange(bounty.totalBountyPointsAwarded, 10000, 24999);
			Contestant rival = Contestant.list.Single(c => c.name == bounty.conquererName);
			Assert.Equal(bounty.totalBountyPointsAwarded, Mathf.Floor(rival.totalScore));
			Assert.Same(bounty, rival.conqueredBounties[1]);
		}
		Play.Input("wait 2");
		Assert.Equal("CrystalBiome", Application.loadedLevelName);
	}

	[Fact]
	public void BountyButtonSlidesTheBoardWithTheOpenBountiesInAndOut() {
		Play.Fresh("Map");
		Play.Input("wait 2.5");
		BountyBoard board = Find("BountyBoard").GetComponent<BountyBoard>();
		Vector3 shut = board.transform.localPosition;
		int open = Find("Map").GetComponent<MapController>().bountyQueue.Count;
		Play.Input("click BountyButton", "wait 0.5");
		Assert.True(board.isLerping);
		Play.Input("wait 0.6");
		Assert.True(board.isOpen);
		Assert.Equal(shut + Vector3.up * (940 - (4 - open) * 235), board.transform.localPosition);
		Assert.Equal(open, Find("BountyList").GetComponentsInChildren<BountyStats>().Length);
		// pointing at a card on the open board lights up its node
		Play.Input("hover Frame0");
		Assert.True(Find("Frame0").GetComponent<BountyStats>().bountyNode.transform.Find("Image").GetComponent<Outline>().enabled);
		Play.Input("click BountyButton", "wait 1.1");
		Assert.False(board.isOpen);
		Assert.Equal(shut, board.transform.localPosition);
	}

	[Fact]
	public void RivalsAreRankedByScoreAndPointingAtOneShowsItsBountyHistory() {
		UnityEngine.Random.seed = 2;
		Play.Fresh("Map");
		Play.Input("wait 2.5", "click BountyNode(Clone)");
		// the hunt ends with a score of 30000 (ScoreManager) and the ship is back on the Map
		Contestant.SetPlayerScore(30000);
		Engine.LoadScene("Map");
		Play.Input("wait 2.5");
		Assert.Equal("Old Man", Contestant.list[0].name);
		for (int i = 0; i < 4; i++) {
			Contestant rival = Contestant.list[i];
			string[] row = new[] { "Place", "Name", "Score" }.Select(t => Text("Contestant" + i + "/" + t)).ToArray();
			Assert.Equal(new[] { (i + 1).ToString(), rival.name, ((int)rival.totalScore).ToString() }, row);
			Assert.True(i == 0 || rival.totalScore <= Contestant.list[i - 1].totalScore);
		}
		LevelData second = Contestant.list[1].conqueredBounties[1];
		Play.Input("hover Contestant1", "wait 1");
		Assert.Equal("BOUNTY HISTORY:\n1. " + second.bossName + " - " + second.totalBountyPointsAwarded + "\n", Text("BountyHistory"));
		Assert.Equal(new Vector3(580, 0, 0), Find("BountyHistory").localPosition);
		Play.Input("hover Contestant0", "wait 1");
		Assert.Equal("BOUNTY HISTORY:\n1. " + Global.currentLevelData.bossName + " - 30000\n", Text("BountyHistory"));

		// a bounty already taken can't be taken again
		BountyNode mine = Nodes().Single(n => n.levelData.conquererName == "Old Man");
		ExecuteEvents.Execute(mine.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
		Play.Input("wait 3");
		Assert.Equal(2, Global.currentLevel);
		Assert.Equal("Map", Application.loadedLevelName);
	}

	// Ta'bi slides up to talk and back down after; with the shop open she talks where she is and stays there.
	[Fact]
	public void TabiSlidesBackDownOnlyAfterSlidingUpToTalk() {
		UnityEngine.Random.seed = 1;
		Play.Fresh("Map");
		Play.Input("wait 15");
		DialogController dialog = GameObject.Find("Dialog").GetComponent<DialogController>();
		Vector3 keeper = Find("KeeperButton").localPosition;
		dialog.Load("RandomInteractions");
		dialog.Run("2");
		Play.Input("wait 2");
		Assert.Equal(keeper.y + 228, Find("KeeperButton").localPosition.y, 2);
		Play.Input("wait 4");
		Assert.Equal(keeper.y, Find("KeeperButton").localPosition.y, 2);
		Play.Input("click ShopButton", "wait 1");
		dialog.Run("5");
		Play.Input("wait 6");
		Assert.Equal(keeper.y, Find("KeeperButton").localPosition.y, 2);
	}

	[Fact]
	public void ShopStocksSixPricedItemsSellsForEnoughCreditsOnlyAndBuysBackForAFifth() {
		UnityEngine.Random.seed = 4;
		Play.Fresh("Map");
		Play.Input("wait 1");
		int[] byCost = Enumerable.Range(0, 6).OrderBy(i => ShopItem(i).cost).ToArray();
		int cheap = byCost[0], next = byCost[1], dear = byCost[5];
		float cheapCost = ShopItem(cheap).cost, nextCost = ShopItem(next).cost;
		// the same stock again, with credits for the two cheapest items
		UnityEngine.Random.seed = 4;
		Start("Map", new Global.GameData { playerCredits = cheapCost + nextCost });
		Play.Input("wait 2.5", "click ShopButton", "wait 1");
		Inventory inventory = Find("MapCanvas").GetComponent<Inventory>();
		Assert.True(inventory.shopIsOpen);
		for (int i = 0; i < 6; i++) {
			Assert.True(ShopItem(i).gameObject.HasTag("ShopItem") && ShopItem(i).shopPosition == i);
			Assert.InRange(ShopItem(i).cost, 50, 150);
			Assert.Equal(ShopItem(i).cost.ToString(), Text("ShopSlots/" + i + "/Price"));
		}
		BasePickup bought = ShopItem(cheap);
		Play.Input("click ShopSlots/" + cheap);
		Assert.Equal(nextCost, inventory.playerCredits);
		Assert.False(bought.gameObject.HasTag("ShopItem"));
		Assert.Contains(bought.gameObject, inventory.savedItems);
		Assert.Contains(bought.transform.parent.parent.name, new[] { "Slots", "BeltOneItems" });
		Assert.Equal("", Text("ShopSlots/" + cheap + "/Price"));

		Play.Input("click ShopSlots/" + dear);
		Assert.True(ShopItem(dear).cost > nextCost);
		Assert.Equal(nextCost, inventory.playerCredits);
		Assert.True(ShopItem(dear).gameObject.HasTag("ShopItem") && inventory.TaBiShopBox.activeSelf);

		// a right click buys too; an item of the player's put on an emptied slot is sold for a fifth of its price
		UnityEngine.Input.Hold("mouse1", true);
		Play.Input("click ShopSlots/" + next);
		UnityEngine.Input.Hold("mouse1", false);
		Assert.Equal(0f, inventory.playerCredits);
		Play.Input("click " + bought.transform.parent.parent.name + "/" + bought.transform.parent.name, "click ShopSlots/" + cheap);
		Assert.Equal("Credits: " + Mathf.Round(cheapCost / 5), Text("CreditsText"));
		Assert.DoesNotContain(bought.gameObject, inventory.savedItems);
	}

	// A save with two spear runes and a ship rune in the bag and a repair kit on the first belt.
	static Global.GameData Items() {
		Global.GameData save = new Global.GameData { playerHealth = 100 };
		save.spearTypes[0] = SpearRuneType.DamageRune1;
		save.shipTypes[1] = ShipRuneType.SpeedRune1;
		save.consumableTypes[2] = ConsumableType.RepairShip1;
		save.spearTypes[3] = SpearRuneType.DamageRune2;
		new[] { "0", "1", "0", "2" }.CopyTo(save.itemParentNames, 0);
		return save;
	}

	[Fact]
	public void InventoryPausesTheHuntWhileOpenAndEquipsMovesAndDropsItems() {
		Start("CrystalBiome", Items());
		Play.Input("wait 9");  // the sonar lets the inventory open
		Inventory inventory = Find("GameCanvas").GetComponent<Inventory>();
		PlayerController ship = Find("Player").GetComponent<PlayerController>();
		SpearManager spear = ship.GetComponent<SpearManager>();
		float acceleration = ship.acceleration;
		Play.Input("press Inventory", "wait 1");
		Assert.True(inventory.inventoryIsOpen && !ship.canMove);
		Assert.Equal(0f, Time.timeScale);

		Transform rune = Find("InventorySlots/0").GetChild(0);
		Play.Input("click InventorySlots/0", "click Slots/RuneSlot2");
		Assert.Same(rune.GetComponent<BaseRune>(), spear.rune[1]);
		Assert.Equal(5f, spear.flatDamageBonus);
		Assert.True(GameObject.Find("Slots/RuneSlot2").HasTag("Full"));
		Play.Input("click Slots/RuneSlot2", "click InventorySlots/7");
		Assert.Equal(0f, spear.flatDamageBonus);
		Assert.Same(Find("InventorySlots/7"), rune.parent);
		Assert.True(GameObject.Find("Slots/RuneSlot2").HasTag("Empty"));

		Play.Input("click InventorySlots/1", "click Slots/BoatRuneSlot3");
		Assert.Equal(ShipRuneType.SpeedRune1, ship.shipRunes[2].shipRuneType);
		Assert.Equal(acceleration + 2, ship.acceleration);
		Play.Input("click BeltOneItems/0", "click BeltTwoItems/2");
		BaseConsumable kit = inventory.beltTwo[2].GetComponent<BaseConsumable>();
		Assert.Equal(new[] { 2, 3 }, new[] { kit.whichBelt, kit.beltPosition });
		Assert.Null(inventory.beltOne[0]);

		// taken off the ship and dropped: the rune floats in space where the ship is
		Play.Input("click Slots/BoatRuneSlot3", "click DropSpace");
		Assert.Null(ship.shipRunes[2]);
		Assert.Equal(acceleration, ship.acceleration);
		Assert.Equal(ship.transform.position, UnityEngine.Object.FindObjectsOfType<BaseShipRune>().Single(r => r.transform.parent == null).transform.position);

		Play.Input("press Inventory", "wait 1");
		Assert.True(!inventory.inventoryIsOpen && ship.canMove);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void GamepadStepsThroughNodesAndSlotsClicksWithAAndItsStickMovesTheAim() {
		UnityEngine.Random.seed = 2;
		Start("Map", new Global.GameData { playerCredits = 150 });
		Play.Input("wait 1");
		Inventory inventory = Find("MapCanvas").GetComponent<Inventory>();
		Transform cursor = Find("ControllerCursor");
		LevelData last = Find("Map").GetComponent<MapController>().bountyQueue.Last();
		Vector3 offset = new Vector3(15, -20, 0);

		// the start button opens the shop; left twice (the spear slots, then the bag's row end), up to the last row, right into the shop
		Play.Input("press StartButton", "wait 1");
		Assert.True(ControllerCursor.usingController && inventory.shopIsOpen);
		Pad("DPadHorizontal", -1);
		Assert.Equal(inventory.weaponArray[0].transform.position + offset, cursor.position);
		Pad("DPadHorizontal", -1);
		Pad("DPadVertical", 1);
		Assert.Equal(inventory.inventoryArray[59].transform.position + offset, cursor.position);
		Pad("DPadHorizontal", 1);
		Assert.Equal(Find("ShopSlots/5").position + offset, cursor.position);
		float cost = ShopItem(5).cost;
		Play.Input("press ControllerA");
		Assert.Equal(150 - cost, inventory.playerCredits);

		// closed again, the pad walks the bounty nodes (down from the first wraps to the last) and A takes the one under the cursor
		Play.Input("press StartButton", "wait 1");
		Pad("DPadVertical", -1);
		Assert.Equal(Find("Map").TransformPoint(last.MapNodePos) + new Vector3(70, -20, 0), cursor.position);
		Play.Input("press ControllerA");
		Assert.Same(last, Global.currentLevelData);

		// in the hunt the stick moves the cursor onto the ship's aim point
		Play.Fresh("CrystalBiome");
		Play.Input("wait 0.5", "axis Mouse X 1", "wait 0.5");
		Assert.True(Find("ControllerCursor").GetComponent<Image>().enabled);
		Assert.InRange(Vector3.Distance(RectTransformUtility.WorldToScreenPoint(Camera.main, Find("PlayerForwardAimPoint").position), Find("ControllerCursor").position), 0, 5);
	}

	[Fact]
	public void GamepadLeavesTheShipSlotsRightToTheBagsFourthRowAndLeftToItsEnd() {
		Start("Map", new Global.GameData { playerCredits = 150 });
		Play.Input("wait 1", "press StartButton", "wait 1");
		Inventory inventory = Find("MapCanvas").GetComponent<Inventory>();
		Transform cursor = Find("ControllerCursor");
		Vector3 offset = new Vector3(15, -20, 0);
		// down three rows to slot 30, left into the ship slots, right back to 30; left again and left once more to 39
		for (int i = 0; i < 3; i++)
			Pad("DPadVertical", -1);
		Pad("DPadHorizontal", -1);
		Assert.Equal(inventory.shipArray[0].transform.position + offset, cursor.position);
		Pad("DPadHorizontal", 1);
		Assert.Equal(inventory.inventoryArray[30].transform.position + offset, cursor.position);
		Pad("DPadHorizontal", -1);
		Pad("DPadHorizontal", -1);
		Assert.Equal(inventory.inventoryArray[39].transform.position + offset, cursor.position);
	}

	static float Variation(LevelData bounty, string name) {
		return (float)typeof(LevelData).GetField(name + "Variation").GetValue(bounty);
	}

	[Fact]
	public void LevelDataTakesDifficultyFromItsBiomesTableRollsOneModifierOfEachKindAndPicksTheBoss() {
		int[][] tables = { new[] { 1, 2, 3, 3, 0, 0, 0, 0 }, new[] { 1, 1, 2, 3, 3, 3, 0, 0 }, new[] { 0, 1, 1, 1, 2, 3, 3, 0 }, new[] { 0, 0, 0, 1, 1, 2, 2, 3 } };
		string[] difficulty = { "enemyDamage", "enemySize", "enemySpeed", "enemyHealth", "enemyEliteEncounters" };
		string[] reward = { "legendaryRuneDrops", "ChestsDensity", "treasureFishDensity", "NumberOfItems", "KeyDrops" };
		UnityEngine.Random.seed = 7;
		for (int n = 0; n < 30; n++)
			for (int b = 0; b < 4; b++)
				for (int level = 0; level < 8; level++) {
					LevelData bounty = new LevelData(level, (BiomeType)b);
					int table = Math.Max(1, tables[b][level]);
					bool glasslasher = bounty.bossName == BossName.Glasslasher;
					Assert.Equal(table + (glasslasher ? 1 : 0), bounty.difficultyLevel);
					Assert.Equal((BiomeType)b == BiomeType.Desert ? BossName.QueenVerminess : glasslasher ? BossName.Glasslasher : BossName.Krakhammer, bounty.bossName);
					Assert.True(!glasslasher || (BiomeType)b == BiomeType.Crystal);
					Assert.Equal(6000, bounty.rewardAmount);
					// the harder the bounty, the further its one enemy modifier leans to the hard side; the reward follows it by 0.8-1.2
					float modifier = Variation(bounty, difficulty[bounty.difficultyModifier - 1]);
					Assert.Equal(bounty.difficultyVar, modifier);
					Assert.InRange(modifier, new[] { -40, -30, -20 }[table - 1], new[] { 19, 29, 39 }[table - 1]);
					Assert.Equal(bounty.rewardLevel, Variation(bounty, reward[bounty.rewardModifier - 1]));
					Assert.InRange(Math.Abs(bounty.rewardLevel), Math.Abs(modifier) * 0.8f - 0.001f, Math.Abs(modifier) * 1.2f + 0.001f);
				}
		Global.currentLevel = 3;
		LevelData last = new LevelData(2, BiomeType.Desert);
		Assert.Equal(new object[] { BossName.Leviathan, 12000, 4f }, new object[] { last.bossName, last.rewardAmount, last.difficultyLevel });
		Assert.Equal("enemy Health: +12%\nKey Drops: -8%\n", new LevelData { enemyHealthVariation = 12.4f, KeyDropsVariation = -7.6f }.GetDiffMods());
	}

	[Fact]
	public void LaterMapsPutCrystalBountiesOnWiderRingsKeepOldOnesBeforeLevelThreeAndEndOnLeviathan() {
		for (int level = 2; level <= 3; level++) {
			Play.Fresh();
			Global.Init();
			LevelData kept = new LevelData(level - 1, BiomeType.Crystal);
			kept.MapNodePos = new Vector3(0, 300, 0);  // where it stood on the last visit
			Global.bountyQueue.Enqueue(kept);
			Global.currentLevel = level;
			Engine.LoadScene("Map");
			Play.Input("wait 1");
			Assert.Equal(level == 2, Nodes().Any(n => n.levelData == kept && n.transform.localPosition == kept.MapNodePos));
			BountyNode[] fresh = Nodes().Where(n => n.levelData != kept).ToArray();
			Assert.InRange(fresh.Length, 2, 3);
			foreach (BountyNode node in fresh) {
				Assert.Equal(BiomeType.Crystal, node.levelData.biomeType);
				Assert.InRange(node.transform.localPosition.magnitude, 100 * level + 199.9f, 100 * level + 200.1f);
				Assert.Equal(level == 3, node.levelData.bossName == BossName.Leviathan);
				Assert.Equal(level == 3 ? 12000 : 6000, node.levelData.rewardAmount);
			}
		}
	}

	[Fact]
	public void InventoryPutsItemsOnTheWrongSlotBackAndSwapsOnAFullOne() {
		// on the Map, where the inventory slides in with the shop
		Start("Map", Items());
		Play.Input("wait 2.5", "click ShopButton", "wait 1");
		SpearManager spear = Find("Player").GetComponent<SpearManager>();

		// a ship rune doesn't go on the spear, nor a spear rune on the ship or a belt: each goes back to its bag slot
		Transform shipRune = Find("InventorySlots/1").GetChild(0), spearRune = Find("InventorySlots/0").GetChild(0);
		Play.Input("click InventorySlots/1", "click Slots/RuneSlot1", "click InventorySlots/0", "click Slots/BoatRuneSlot1",
			"click InventorySlots/0", "click BeltTwoItems/0");
		Assert.Equal(new[] { Find("InventorySlots/1"), Find("InventorySlots/0") }, new[] { shipRune.parent, spearRune.parent });
		Assert.True(GameObject.Find("Slots/RuneSlot1").HasTag("Empty") && GameObject.Find("InventorySlots/0").HasTag("Full"));
		Assert.Equal(0f, spear.flatDamageBonus);

		// a rune put on a full spear slot takes it over; the one there is taken off and goes where the new one came from
		Play.Input("click InventorySlots/0", "click Slots/RuneSlot1", "click InventorySlots/2", "click Slots/RuneSlot1");
		Assert.Equal(SpearRuneType.DamageRune2, spear.rune[0].spearRuneType);
		Assert.Equal(10f, spear.flatDamageBonus);
		Assert.Same(Find("InventorySlots/2"), spearRune.parent);
	}

	[Fact]
	public void ARuneTakenOffItsSlotAndPutOnOneThatRefusesItIsEquippedAgain() {
		Start("CrystalBiome", Items());
		Play.Input("wait 9", "press Inventory", "wait 1");
		PlayerController ship = Find("Player").GetComponent<PlayerController>();
		SpearManager spear = ship.GetComponent<SpearManager>();
		Transform spearRune = Find("InventorySlots/0").GetChild(0), shipRune = Find("InventorySlots/1").GetChild(0);
		Play.Input("click InventorySlots/0", "click Slots/RuneSlot2", "click InventorySlots/1", "click Slots/BoatRuneSlot3");
		Play.Input("click Slots/RuneSlot2", "click Slots/BoatRuneSlot1", "click Slots/BoatRuneSlot3", "click Slots/RuneSlot1", "wait 0.1");
		Assert.Same(spearRune.GetComponent<BaseRune>(), spear.rune[1]);
		Assert.Same(shipRune.GetComponent<BaseShipRune>(), ship.shipRunes[2]);
		Assert.Equal(new[] { Find("Slots/RuneSlot2"), Find("Slots/BoatRuneSlot3") }, new[] { spearRune.parent, shipRune.parent });
		Assert.Equal(5f, spear.flatDamageBonus);
	}

	[Fact]
	public void SellingAnItemOnAnEmptiedShopSlotLeavesItsBagSlotEmpty() {
		UnityEngine.Random.seed = 4;
		Global.GameData save = Items();
		save.playerCredits = 150;
		Start("Map", save);
		Play.Input("wait 2.5", "click ShopButton", "wait 1", "click ShopSlots/0", "click InventorySlots/0", "click ShopSlots/0", "wait 0.1");
		Assert.Equal(0, Find("InventorySlots/0").childCount);
		Assert.True(GameObject.Find("InventorySlots/0").HasTag("Empty"));
	}

	[Fact]
	public void ShopStockFollowsTheTypeWeightsAndHoldsConsumablesOfEveryQuality() {
		var consumables = new System.Collections.Generic.List<ItemQuality>();
		for (int seed = 1; seed <= 6; seed++) {
			UnityEngine.Random.seed = seed;
			Play.Fresh("Map");
			Play.Input("wait 1");
			for (int i = 0; i < 6; i++)
				if (ShopItem(i).gameObject.HasTag("Consumables"))
					consumables.Add(ShopItem(i).itemQuality);
		}
		// consumables weigh 6 of 10: about 22 of 36 slots, where a pick of one type in three gives about 12
		Assert.InRange(consumables.Count, 17, 30);
		Assert.Contains(consumables, q => q != ItemQuality.Common);
	}

	[Fact]
	public void ARightClickOnAShopItemTheShipCantAffordLeavesItInItsSlot() {
		UnityEngine.Random.seed = 4;
		Start("Map", Items());
		Play.Input("wait 2.5", "click ShopButton", "wait 1");
		Inventory inventory = Find("MapCanvas").GetComponent<Inventory>();
		BasePickup item = ShopItem(0);
		Transform rune = Find("InventorySlots/0").GetChild(0);
		UnityEngine.Input.Hold("mouse1", true);
		Play.Input("click ShopSlots/0");
		UnityEngine.Input.Hold("mouse1", false);
		// the slot still holds the item, so a rune of the player's put there goes back to the bag unsold
		Play.Input("click InventorySlots/0", "click ShopSlots/0", "wait 0.1");
		Assert.Same(Find("ShopSlots/0"), item.transform.parent);
		Assert.Same(Find("InventorySlots/0"), rune.parent);
		Assert.Equal(0f, inventory.playerCredits);
	}
}
