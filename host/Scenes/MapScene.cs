/*
 * Builds the Map scene from code: a camera, the shared inventory canvas, a docked ship with its
 * rune holder, a boss preview camera, then the star map, bounty board, rival list, dialog bubble,
 * demo-over screen, shop, its buttons and the door Loader. Clicks and pointer events are wired as
 * persistent listeners whose targets are components built in the same pass, such as Inventory,
 * Shop, BountyStats, BountyNode and ContestantDisplay. The canvas is built first because its
 * Inventory is the target of the shop slots and receives the Ta'bi box and background.
 * InventoryCanvas is public and also builds the level canvas, and the node prefab is made once and
 * cached in a static field.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The Map between hunts: the star map with the bounty nodes, the bounty board, the rivals' ranking with their bounty history,
// the banter, Ta'bi's shop, and the inventory canvas the Map and the levels share (InventoryCanvas).
static class MapScene {
	/// <summary>
	/// Holds the bounty node prefab, which stays null until the first BountyNodePrefab call.
	/// Because the field is static, every later Map build reuses the same prefab instead of making
	/// a new one.
	/// </summary>
	static GameObject bountyNode;

	/// <summary>
	/// The three dialogs are registered with TutorialScene before the scene itself, and Build is
	/// handed to the engine under the name "Map".
	/// </summary>
	public static void Register() {
		foreach (string dialog in new[] { "StartingInteractions", "RandomInteractions", "TheStoryOfTheOldMan" })
			TutorialScene.RegisterDialog(dialog);
		Engine.RegisterScene("Map", Build);
	}

	static void Build() {
		Common.MainCamera();
		// This must come before the shop and buttons, which take the Inventory from this canvas as
		// a click target and field owner.
		GameObject canvasObject = InventoryCanvas("MapCanvas");
		Transform canvas = canvasObject.transform;
		Inventory inventory = canvasObject.GetComponent<Inventory>();

		// the ship is docked here: no flying, but it holds the credits, health, keys, runes the save carries
		GameObject runes = Common.Make("Runes", null, false);
		// The tag lets the rune holder be looked up. Its single EmptyRune instance fills all four
		// spear rune entries below.
		runes.AddTag("RuneManager");
		EmptyRune empty = runes.AddComponent<EmptyRune>();
		GameObject player = Common.Make("Player", null, false);
		player.AddTag("Player");
		PlayerController ship = player.AddComponent<PlayerController>();
		// A disabled MonoBehaviour gets no Update from Unity, so the docked ship only carries
		// state.
		ship.enabled = false;
		// There are four ship rune entries, all null at start. The spear entries, by contrast, all
		// point at the same EmptyRune.
		ship.shipRunes = new BaseShipRune[4];
		SpearManager spear = player.AddComponent<SpearManager>();
		spear.enabled = false;
		spear.rune = new BaseRune[] { empty, empty, empty, empty };

		// The preview camera sits at y = -1000, away from the main camera, which Common.MainCamera
		// leaves at the origin. Its four children are empty objects named after the bosses.
		GameObject camera = Common.Make("BossPreviewCamera0", null, false);
		camera.transform.position = new Vector3(0, -1000, 0);
		camera.AddComponent<Camera>();
		foreach (string boss in new[] { "Krakhammer", "Glasslasher", "Queen Verminess", "Leviathan" })
			Common.Make(boss, camera.transform, false);

		GameObject map = Common.Make("Map", Common.Make("StarMap", canvas).transform);
		MapController controller = map.AddComponent<MapController>();
		// The prefab is cached, so a second Map build hands the controller the same object.
		controller.bountyNode = BountyNodePrefab();
		controller.initialSpacing = 200;
		controller.spacing = 100;
		controller.interNodeSpacing = 170;
		controller.TropicalColor = new Color(0.2f, 0.8f, 0.3f);
		controller.CrystalColor = new Color(0.3f, 0.6f, 1f);
		controller.DesertColor = new Color(0.9f, 0.7f, 0.3f);
		controller.NetherColor = new Color(0.6f, 0.2f, 0.6f);
		// Each biome has its own base colour, but all four highlighted colours are white.
		controller.TropicalColorHighlighted = controller.CrystalColorHighlighted = Color.white;
		controller.DessertColorHighlighted = controller.NetherColorHighlighted = Color.white;

		GameObject board = Common.Make("BountyBoard", canvas);
		board.transform.localPosition = new Vector3(600, -1400, 0);
		BountyBoard bountyBoard = board.AddComponent<BountyBoard>();
		Transform list = Common.Make("BountyList", board.transform).transform;
		// Four bounty cards are stacked 235 units apart, so card i sits at y = -235·i: 0, -235,
		// -470 and -705.
		for (int i = 0; i < 4; i++) {
			GameObject element = Common.Make("Bounty" + i, list);
			element.transform.localPosition = new Vector3(0, -235 * i, 0);
			Stats(element.transform, true);
		}
		// This card is placed 10000 units off on both axes, and it is built without the
		// DifficultyLevel text.
		GameObject conquered = Common.Make("ConqueredBountyStats", canvas);
		conquered.transform.localPosition = new Vector3(10000, 10000, 0);
		Stats(conquered.transform, false);

		Transform contestants = Common.Make("ContestantList", canvas).transform;
		contestants.localPosition = new Vector3(-800, 300, 0);
		// Four rival rows, each 300×110, are spaced 125 apart at y 0, -125, -250 and -375. Each
		// outline starts disabled, and pointer enter and exit go to the row's ContestantDisplay.
		for (int i = 0; i < 4; i++) {
			GameObject element = Common.Make("Contestant" + i, contestants);
			element.transform.localPosition = new Vector3(0, -125 * i, 0);
			element.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 110);
			element.AddComponent<Image>();
			element.AddComponent<Outline>().enabled = false;
			ContestantDisplay display = element.AddComponent<ContestantDisplay>();
			EventTrigger trigger = element.AddComponent<EventTrigger>();
			On(trigger, EventTriggerType.PointerEnter, display, "OnPointerEnter");
			On(trigger, EventTriggerType.PointerExit, display, "OnPointerExit");
			Common.Text("Place", element.transform, "");
			// The portrait Image sits inside PortraitMask, one level deeper than the row's texts.
			Common.Make("Portrait", Common.Make("PortraitMask", element.transform).transform).AddComponent<Image>();
			Common.Text("Name", element.transform, "");
			Common.Text("Score", element.transform, "");
			Common.Make("Actor" + i, element.transform);
		}
		// Placed at y = 125 on the list, one row step above Contestant0.
		Common.Text("BountyHistory", contestants, "").transform.localPosition = new Vector3(-20, 125, 0);

		GameObject dialog = Common.Make("Dialog", canvas);
		dialog.AddComponent<DialogController>();
		GameObject bubble = Common.Make("SpeechBubble", dialog.transform);
		Common.Make("Background", bubble.transform).AddComponent<Image>();
		Common.Text("TextBox", bubble.transform, "");

		// The demo-over screen starts 2000 units above the canvas centre, with its text and six
		// GUIButtons.
		GameObject demoOver = Common.Make("DemoOverScreen", canvas);
		demoOver.transform.localPosition = new Vector3(0, 2000, 0);
		Common.Text("DemoOverText", demoOver.transform, "Thanks for playing the demo!");
		Common.GUIButton("PlayDemoAgainButton", demoOver.transform, ButtonName.MapScreen_PlayDemoAgain, "Play the demo again");
		Common.GUIButton("ExitDemoButton", demoOver.transform, ButtonName.MapScreen_ExitDemo, "Exit");
		Common.GUIButton("WebsiteButton", demoOver.transform, ButtonName.MapScreen_Website, "Website");
		Common.GUIButton("FacebookButton", demoOver.transform, ButtonName.MapScreen_Facebook, "Facebook");
		Common.GUIButton("TwitterButton", demoOver.transform, ButtonName.MapScreen_Twitter, "Twitter");
		Common.GUIButton("PreOrderButton", demoOver.transform, ButtonName.Pre_Order, "Pre-order");

		// Ta'bi's shop: six slots (child 0 their price) a click on which buys, and the dimming Fade beside it
		GameObject shopObject = Common.Make("Shop", canvas);
		// The shop starts 700 units below the canvas centre. The two lerp times are set to 0.5 and
		// 0.3.
		shopObject.transform.localPosition = new Vector3(0, -700, 0);
		Shop shop = shopObject.AddComponent<Shop>();
		shop.lerpTime = 0.5f;
		shop.lerpTime2 = 0.3f;
		PopulateShop stock = shopObject.AddComponent<PopulateShop>();
		Transform slots = Common.Make("ShopSlots", shopObject.transform).transform;
		stock.slotPositions = new RectTransform[6];
		shop.shopArray = new GameObject[6];
		for (int i = 0; i < 6; i++) {
			// Six slots form three columns 120 apart and two rows: slot i sits at x = -120 +
			// 120·(i % 3), y = 60 - 120·(i / 3), so slot 4 lands at (0, -60). A click calls
			// inventory.ButtonClick with the slot itself.
			GameObject slot = Slot(i.ToString(), slots, -120 + 120 * (i % 3), 60 - 120 * (i / 3), inventory, "ButtonClick", "ShopItem");
			// Slot gives a slot no children, so this Price text becomes child 0.
			Common.Text("Price", slot.transform, "");
			// The same slot objects feed both PopulateShop's positions and Shop's array, index for
			// index.
			stock.slotPositions[i] = slot.GetComponent<RectTransform>();
			shop.shopArray[i] = slot;
		}
		// Each of the five qualities gets one pool for each first argument: 2, 1 and 0, matched to
		// the fields as named.
		stock.commonConsumables = Items.Pool(2, ItemQuality.Common, true);
		stock.uncommonConsumables = Items.Pool(2, ItemQuality.Uncommon, true);
		stock.rareConsumables = Items.Pool(2, ItemQuality.Rare, true);
		stock.epicConsumables = Items.Pool(2, ItemQuality.Epic, true);
		stock.legendaryConsumables = Items.Pool(2, ItemQuality.Legendary, true);
		stock.commonBoatRune = Items.Pool(1, ItemQuality.Common, true);
		stock.uncommonBoatRune = Items.Pool(1, ItemQuality.Uncommon, true);
		stock.rareBoatRune = Items.Pool(1, ItemQuality.Rare, true);
		stock.epicBoatRune = Items.Pool(1, ItemQuality.Epic, true);
		stock.legendaryBoatRune = Items.Pool(1, ItemQuality.Legendary, true);
		stock.commonWeaponRune = Items.Pool(0, ItemQuality.Common, true);
		stock.uncommonWeaponRune = Items.Pool(0, ItemQuality.Uncommon, true);
		stock.rareWeaponRune = Items.Pool(0, ItemQuality.Rare, true);
		stock.epicWeaponRune = Items.Pool(0, ItemQuality.Epic, true);
		stock.legendaryWeaponRune = Items.Pool(0, ItemQuality.Legendary, true);
		stock.shopWrapper = shopObject.transform;
		Common.Make("MouseRightIcon", shopObject.transform).AddComponent<Image>();
		Common.Text("BuySell", shopObject.transform, "Click: buy / sell");
		// This Fade hangs on the canvas, not under Shop, so it is a sibling of the shop rather
		// than part of it.
		Common.Make("Fade", canvas).AddComponent<Image>();

		// ShopButton and KeeperButton both call shop.OnClick, while BountyButton toggles the
		// board.
		Common.Button("ShopButton", canvas, "Shop", shop, "OnClick").transform.localPosition = new Vector3(800, -450, 0);
		Common.Button("BountyButton", canvas, "Bounties", bountyBoard, "ToggleBountyBoard").transform.localPosition = new Vector3(600, -450, 0);
		Button keeper = Common.Button("KeeperButton", canvas, "Ta'bi", shop, "OnClick");
		keeper.transform.localPosition = new Vector3(-800, -650, 0);
		Common.Make("Ta'bi", keeper.transform);
		// The Ta'bi box is a text with a Pointer image child, and it starts inactive. Inventory
		// keeps the reference, along with the background that also starts hidden.
		GameObject box = Common.Text("TaBiShopBox", canvas, "").gameObject;
		Common.Make("Pointer", box.transform).AddComponent<Image>();
		box.SetActive(false);
		inventory.TaBiShopBox = box;
		inventory.TaBiBackground = Common.Make("TaBiBackground", canvas);
		inventory.TaBiBackground.AddComponent<Image>();
		inventory.TaBiBackground.SetActive(false);

		// The Loader is built last with its defaults: no fade-in and not a biome level.
		Common.Loader(canvas);
	}

	// A bounty's stats card: "Frame" (clicks and pointing go on to its node) with the texts MapController fills in.
	static void Stats(Transform parent, bool withDifficulty) {
		// The card is 200×100. Its Image gives the Button and the EventTrigger a graphic to hit.
		GameObject frame = Common.Make("Frame", parent);
		frame.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 100);
		frame.AddComponent<Image>();
		frame.AddComponent<Outline>().enabled = false;
		BountyStats stats = frame.AddComponent<BountyStats>();
		// A click reaches BountyStats.OnClick through the Button. Pointer enter and exit come
		// through the EventTrigger entries below.
		frame.AddComponent<Button>().onClick.AddPersistentListener(stats, "OnClick");
		EventTrigger trigger = frame.AddComponent<EventTrigger>();
		On(trigger, EventTriggerType.PointerEnter, stats, "OnPointerEnter");
		On(trigger, EventTriggerType.PointerExit, stats, "OnPointerExit");
		// Five texts are added in order. When withDifficulty is false, DifficultyLevel is skipped,
		// so the conquered card ends with four.
		foreach (string name in new[] { "Reward", "Biome", "Boss", "DiffMods", "DifficultyLevel" })
			if (withDifficulty || name != "DifficultyLevel")
				Common.Text(name, frame.transform, "");
	}

	// A node on the star map: an EventTrigger (click, or the gamepad's press, accepts it; pointing shows its card), the glow
	// particles (child 0) and the pulsing image (child 1).
	static GameObject BountyNodePrefab() {
		// The first call builds and stores the prefab; every later call returns it at once.
		if (bountyNode != null)
			return bountyNode;
		bountyNode = Engine.NewPrefab("BountyNode");
		bountyNode.AddComponent<RectTransform>().sizeDelta = new Vector2(150, 50);
		bountyNode.AddComponent<Image>();
		BountyNode node = bountyNode.AddComponent<BountyNode>();
		// These glow colours equal the biome colours Build gives MapController.
		node.glowColorTropical = new Color(0.2f, 0.8f, 0.3f);
		node.glowColorCrystal = new Color(0.3f, 0.6f, 1f);
		node.glowColorDesert = new Color(0.9f, 0.7f, 0.3f);
		node.glowColorNether = new Color(0.6f, 0.2f, 0.6f);
		node.tropicalSprite = Resources.Load<Sprite>("Sprites/TropicalNode");
		node.crystalSprite = Resources.Load<Sprite>("Sprites/CrystalNode");
		node.desertSprite = Resources.Load<Sprite>("Sprites/DesertNode");
		node.NetherSprite = Resources.Load<Sprite>("Sprites/NetherNode");
		EventTrigger trigger = bountyNode.AddComponent<EventTrigger>();
		On(trigger, EventTriggerType.PointerClick, node, "OnClick");
		On(trigger, EventTriggerType.PointerDown, node, "OnClick");
		On(trigger, EventTriggerType.PointerEnter, node, "OnPointerEnter");
		On(trigger, EventTriggerType.PointerExit, node, "OnPointerExit");
		// The particles are parented before the image, and that order is what makes them child 0
		// and the image child 1.
		GameObject particles = Engine.NewPrefab("Particles");
		particles.transform.SetParent(bountyNode.transform, false);
		particles.AddComponent<ParticleSystem>();
		GameObject image = Engine.NewPrefab("Image");
		image.AddComponent<RectTransform>().sizeDelta = new Vector2(60, 60);
		image.transform.SetParent(bountyNode.transform, false);
		image.AddComponent<Image>();
		image.AddComponent<Outline>();
		UIFXPulse pulse = image.AddComponent<UIFXPulse>();
		// The image pulses up to 1.2 times its scale with a lerp time of 1.
		pulse.endScale = 1.2f;
		pulse.lerpTime = 1;
		return bountyNode;
	}

	static void On(EventTrigger trigger, EventTriggerType type, Object target, string method) {
		// Each call adds one new EventTrigger entry for one event type. The listener is
		// persistent, so copies of the object keep the wiring, as in Common.Button.
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = type;
		entry.callback.AddPersistentListener(target, method);
		trigger.triggers.Add(entry);
	}

	// A clickable slot: an Image and a Button calling inventory.method(slot), with its MultiTags and no children.
	static GameObject Slot(string name, Transform parent, float x, float y, Inventory inventory, string method, params string[] tags) {
		GameObject slot = Common.Make(name, parent);
		slot.transform.localPosition = new Vector3(x, y, 0);
		// Every slot is 50×50, whatever grid it sits in.
		slot.GetComponent<RectTransform>().sizeDelta = new Vector2(50, 50);
		slot.AddComponent<Image>();
		// The slot passes itself as the argument, which is how one inventory method tells which
		// slot was clicked.
		slot.AddComponent<Button>().onClick.AddPersistentListener(inventory, method, slot);
		foreach (string tag in tags)
			slot.AddTag(tag);
		return slot;
	}

	// The canvas named canvasName (MapCanvas on the Map, GameCanvas in the levels) with the Inventory and what it and the
	// gamepad cursor look up: 60 bag slots "0".."59", spear slots RuneSlot1..4 and ship slots BoatRuneSlot1..4 (under "Slots"),
	// two belts of four slots "0".."3", the credits text, the mouse and gamepad cursors, the tooltip, the drop space and QuitGame.
	public static GameObject InventoryCanvas(string canvasName) {
		// The canvas is placed at the screen centre in world coordinates, using the screen size at
		// build time.
		GameObject canvas = Common.Make(canvasName, null);
		canvas.transform.position = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<GraphicRaycaster>();
		canvas.AddTag("Canvas");
		Inventory inventory = canvas.AddComponent<Inventory>();
		// Only the exact name "MapCanvas" counts as the Map, and any other name builds the level
		// variant. The Map gets a colour lerp time of 0 and an active drop space; a level gets 0.5
		// and a hidden one.
		bool map = canvasName == "MapCanvas";
		inventory.lerpTime = 0.15f;
		inventory.colorLerpTime = map ? 0 : 0.5f;

		GameObject panel = Common.Make("Inventory", canvas.transform);
		panel.transform.localPosition = new Vector3(1200, 0, 0);
		Transform bag = Common.Make("InventorySlots", panel.transform).transform;
		inventory.inventoryItems = bag;
		inventory.inventoryArray = new GameObject[60];
		// Sixty bag slots form ten columns by six rows, 60 apart. Slot 23 is at x = -270 + 60·3 =
		// -90, y = 150 - 60·2 = 30.
		for (int i = 0; i < 60; i++)
			inventory.inventoryArray[i] = Slot(i.ToString(), bag, -270 + 60 * (i % 10), 150 - 60 * (i / 10), inventory, "ButtonClick", "InventoryIcon", "Empty");

		Transform equip = Common.Make("Slots", panel.transform).transform;
		inventory.weaponArray = new GameObject[4];
		inventory.shipArray = new GameObject[4];
		// Spear slots RuneSlot1 to RuneSlot4 sit at x = -400, y = 150, 90, 30 and -30. Ship slots
		// use the same rows at x = -480.
		for (int i = 0; i < 4; i++)
			inventory.weaponArray[i] = Slot("RuneSlot" + (i + 1), equip, -400, 150 - 60 * i, inventory, "EquipClick", "SpearSlots", "Empty");
		// the ship slots go into shipArray last first: BoatEquip and PopulateInventory put shipArray[i] into shipRunes[3 - i],
		// SelectItem takes BoatRuneSlotN out of shipRunes[N - 1]
		for (int i = 0; i < 4; i++)
			inventory.shipArray[3 - i] = Slot("BoatRuneSlot" + (i + 1), equip, -480, 150 - 60 * i, inventory, "EquipClick", "ShipSlots", "Empty");
		Common.Text("SpearLabel", panel.transform, "Spear runes").transform.localPosition = new Vector3(-400, 200, 0);
		Common.Text("ShipLabel", panel.transform, "Ship runes").transform.localPosition = new Vector3(-480, 200, 0);

		// Belt returns the belt's parent and fills the positions array through out. The two belts
		// sit 60 apart, at y -250 and -310.
		inventory.beltOneItems = Belt("BeltOneItems", "BeltOne", panel.transform, -250, inventory, out inventory.beltOnePositions);
		inventory.beltTwoItems = Belt("BeltTwoItems", "BeltTwo", panel.transform, -310, inventory, out inventory.beltTwoPositions);
		// Each belt list starts with four nulls, the same length as its four positions.
		inventory.beltOne = new System.Collections.Generic.List<GameObject> { null, null, null, null };
		inventory.beltTwo = new System.Collections.Generic.List<GameObject> { null, null, null, null };
		inventory.creditsText = Common.Text("CreditsText", panel.transform, "");
		inventory.creditsText.transform.localPosition = new Vector3(0, 250, 0);

		GameObject drop = Common.Make("DropSpace", canvas.transform);
		drop.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 1080);
		drop.transform.localPosition = new Vector3(-660, 0, 0);
		drop.AddComponent<Image>();
		// A click on the drop space calls inventory.OnDrop with no argument.
		drop.AddComponent<Button>().onClick.AddPersistentListener(inventory, "OnDrop");
		inventory.dropSpace = drop.transform;
		drop.SetActive(map);

		GameObject tooltip = Common.Make("Tooltip", canvas.transform);
		tooltip.AddComponent<Image>();
		Common.Text("TooltipText", tooltip.transform, "");
		GameObject target = Common.Make("TooltipTarget", canvas.transform);
		target.AddComponent<TooltipFollow>();
		target.AddComponent<UI_TooltipReceiverWithText>();
		GameObject setupObject = Common.Make("TooltipSetup", canvas.transform);
		// The object is made inactive before TooltipSetup is added, so its Awake waits until
		// SetActive(true) below. By then both rect fields have been set.
		setupObject.SetActive(false);
		TooltipSetup setup = setupObject.AddComponent<TooltipSetup>();
		setup.tooltipObject = tooltip.GetComponent<RectTransform>();
		setup.tooltipTarget = target.GetComponent<RectTransform>();
		setupObject.SetActive(true);

		inventory.mouseCursor = Common.Make("Cursor", canvas.transform);
		inventory.mouseCursor.GetComponent<RectTransform>().sizeDelta = new Vector2(32, 32);
		inventory.mouseCursor.AddComponent<Image>();
		GameObject cursor = Common.Make("ControllerCursor", canvas.transform);
		cursor.GetComponent<RectTransform>().sizeDelta = new Vector2(32, 32);
		cursor.AddComponent<Image>();
		// ControllerCursor gets the mouse cursor made just above, so the Inventory field must be
		// filled first.
		cursor.AddComponent<ControllerCursor>().mouseCursor = inventory.mouseCursor;
		Common.QuitGame(canvas.transform);
		return canvas;
	}

	// A consumables belt: slots "0".."3" tagged tag (EquipClick); the slots are also the belt positions.
	static Transform Belt(string name, string tag, Transform parent, float y, Inventory inventory, out Transform[] positions) {
		Transform belt = Common.Make(name, parent).transform;
		// Each belt sits at x = -400, and its slots sit at x 0, 60, 120 and 180 along it.
		belt.localPosition = new Vector3(-400, y, 0);
		positions = new Transform[4];
		for (int i = 0; i < 4; i++)
			positions[i] = Slot(i.ToString(), belt, 60 * i, 0, inventory, "EquipClick", tag, "Empty").transform;
		return belt;
	}
}
