using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The item prefabs the scripts load or instantiate: each rune and consumable as an inventory icon (GUIPrefab/...) and as a
// pickup in the world (ItemPrefab/...), credits, keys, the chest, the drop bounce collider, the damage text and the cursors.
static class Items {
	static readonly string[] Folders = { "SpearRunes", "ShipRunes", "Consumables" };
	static readonly string[] Qualities = { "Common", "Uncommon", "Rare", "Epic", "Legendary" };
	static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
	// [folder][quality]: the world pickups and the inventory icons of each kind by rarity, as drops and the shop pick them
	static readonly List<GameObject>[,] world = new List<GameObject>[3, 5], gui = new List<GameObject>[3, 5];

	public static GameObject Get(string path) {
		GameObject go;
		prefabs.TryGetValue(path, out go);
		return go;
	}

	// The item prefabs of a kind (0 spear runes, 1 ship runes, 2 consumables) and rarity, as pickups or as inventory icons.
	public static GameObject[] Pool(int folder, ItemQuality quality, bool icons) {
		return (icons ? gui : world)[folder, (int)quality].ToArray();
	}

	public static void Register() {
		if (prefabs.Count > 0)
			return;
		for (int f = 0; f < 3; f++)
			for (int q = 0; q < 5; q++) {
				world[f, q] = new List<GameObject>();
				gui[f, q] = new List<GameObject>();
			}
		// before the items: the bombs' explosions show their damage with it
		GameObject damageText = Prefab("DamageText", true);
		damageText.AddComponent<Text>().fontSize = 25;
		damageText.AddComponent<DestroyOnTime>();
		damageText.AddComponent<TextDamagePopup>();
		Register("Utility/DamageText", damageText);
		foreach (string name in Enum.GetNames(typeof(SpearRuneType)))
			Item(0, name, "WeaponRune");
		foreach (string name in Enum.GetNames(typeof(ShipRuneType)))
			Item(1, name, "BoatRune");
		foreach (string name in Enum.GetNames(typeof(ConsumableType)))
			Item(2, name, "Consumables");

		GameObject cursor = Prefab("Cursor 1");
		cursor.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Cursor");
		Register("GUIPrefab/Cursor 1", cursor);
		GameObject crosshair = Prefab("CrosshairBest");
		crosshair.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Crosshair");
		Register("GUIPrefab/CrosshairBest", crosshair);

		// touching the ship takes a credit or key some frames before the vacuum's own grab (0.5 from its centre), never both
		GameObject credit = Drop("Credit", 0.5f, "Credit");
		credit.AddComponent<Credit>().value = 10;
		Register("Credit", credit);
		GameObject key = Drop("Chest Key", 0.5f, "Credit");
		key.AddComponent<Key>();
		Register("ItemPrefab/Chest Key", key);
		GameObject fakeKey = Prefab("Fake Key");
		fakeKey.AddComponent<SpriteRenderer>();
		fakeKey.AddComponent<Rigidbody2D>().gravityScale = 0;
		Register("ItemPrefab/Fake Key", fakeKey);
		for (int i = 1; i <= 3; i++) {
			GameObject health = Drop("IncreaseMaxHealth" + i, 0.4f, "HealthIncrease", "RunePickup");
			health.AddComponent(typeof(BasePickup).Assembly.GetType(health.name));
			prefabs[health.name] = health;
		}

		GameObject bounce = Prefab("StructureBounce");
		bounce.AddComponent<CircleCollider2D>().radius = 0.3f;
		Register("Utility/StructureBounce", bounce);
		GameObject fireTrail = Prefab("FireTrailDamage");
		Trigger(fireTrail, 0.5f);
		fireTrail.AddComponent<FireDamage>();
		Register("Utility/FireTrailDamage", fireTrail);

		Register("ItemPrefab/Chest", Chest());
	}

	// The icon and the pickup of one enum value, if a class stands for it: the class of that name, or the one whose Init sets
	// that value (FireRune with isFireRune2 for FireRune2, IceTrailBoatRune1 for IceTrail1, Regeneration1 for RepairProbe1 ...).
	static void Item(int folder, string name, string tag) {
		System.Reflection.Assembly game = typeof(BasePickup).Assembly;
		Type type = game.GetType(name);
		string flag = null;
		string number = name.Substring(name.Length - 1);
		if (name.StartsWith("FireRune") || name.StartsWith("IceRune") || name.StartsWith("PoisonRune")) {
			type = game.GetType(name.Substring(0, name.Length - 1));
			flag = "is" + name;
		} else if (name.StartsWith("IceTrail")) {
			type = game.GetType("IceTrailBoatRune" + number);
		} else if (name.StartsWith("RepairProbe")) {
			type = game.GetType("Regeneration" + number);
		}
		if (type == null || !typeof(BasePickup).IsAssignableFrom(type))
			return;
		ItemQuality quality = Quality(folder, name, number);
		string description = System.Text.RegularExpressions.Regex.Replace(name.SplitCamelCase(), "(?<=[a-z])(?=[0-9])", " ") + "\n" + quality;

		GameObject icon = Prefab(name, true);
		icon.GetComponent<RectTransform>().sizeDelta = new Vector2(50, 50);
		icon.AddComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/" + name);
		icon.AddComponent<CanvasGroup>();
		icon.AddTag(tag);
		Setup((BasePickup)icon.AddComponent(type), folder, name, flag, quality, description);
		icon.AddComponent<UI_TooltipReceiverWithText>().nameText = description;
		Register("GUIPrefab/" + Folders[folder] + "/" + name, icon);
		gui[folder, (int)quality].Add(icon);

		GameObject pickup = Drop(name, 0.5f, tag, "RunePickup");
		pickup.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/" + name);
		Setup((BasePickup)pickup.AddComponent(type), folder, name, flag, quality, description);
		Register("ItemPrefab/" + Folders[folder] + "/" + name, pickup);
		world[folder, (int)quality].Add(pickup);
	}

	static void Setup(BasePickup item, int folder, string name, string flag, ItemQuality quality, string description) {
		if (folder == 0)
			item.spearRuneType = (SpearRuneType)Enum.Parse(typeof(SpearRuneType), name);
		else if (folder == 1)
			item.shipRuneType = (ShipRuneType)Enum.Parse(typeof(ShipRuneType), name);
		else
			item.consumableType = (ConsumableType)Enum.Parse(typeof(ConsumableType), name);
		item.itemQuality = quality;
		item.itemDescription = description;
		if (flag != null) {
			string stem = flag.Substring(0, flag.Length - 1);
			for (int i = 1; i <= 3; i++)
				item.GetType().GetField(stem + i).SetValue(item, flag == stem + i);
		}
		if (item is Bombs1)
			((Bombs1)item).bomb = Bomb();
		else if (item is Bombs2)
			((Bombs2)item).bomb = Bomb();
		else if (item is Bombs3)
			((Bombs3)item).bomb = Bomb();
		else if (item is Bombs4)
			((Bombs4)item).bomb = Bomb();
	}

	// Runes: I common, II uncommon, III rare, the others epic, the strongest legendary; consumables as their Init names them.
	static ItemQuality Quality(int folder, string name, string number) {
		if (folder == 2) {
			string[][] byQuality = {
				new[] { "AttackSpeed1", "Bombs1", "DamageReduction2", "RepairProbe1", "Steroids1" },
				new[] { "AttackSpeed2", "Bombs2", "DamageReduction1", "RepairProbe2", "RepairShip1", "Warp" },
				new[] { "AttackSpeed3", "Bombs3", "DamageReduction3", "RepairProbe3", "RepairShip2", "BerserkerPotion" },
				new[] { "AthenasWhisper", "Bombs4", "DamageUpgrade", "HealthUpgrade", "ManisWatch", "RepairShip3" }
			};
			for (int q = 0; q < byQuality.Length; q++)
				if (Array.IndexOf(byQuality[q], name) >= 0)
					return (ItemQuality)q;
			return ItemQuality.Legendary;
		}
		if (name == "GuardianAngel" || name == "InterGalacticLaser1" || name == "BigSpearRune")
			return ItemQuality.Legendary;
		if (number == "1" || number == "2" || number == "3")
			return (ItemQuality)(number[0] - '1');
		return ItemQuality.Epic;
	}

	static GameObject bomb;

	// The bomb the Bombs consumables throw: it flies, and bursts into a fire explosion on a hard surface or after its time.
	static GameObject Bomb() {
		if (bomb != null)
			return bomb;
		bomb = Prefab("Bomb");
		bomb.AddComponent<SpriteRenderer>();
		Trigger(bomb, 0.3f);
		BombBehavior behavior = bomb.AddComponent<BombBehavior>();
		behavior.speed = 8;
		behavior.explosionParticles = Prefab("BombExplosionParticles");
		behavior.explosionParticles.AddComponent<ParticleSystem>();
		behavior.fireDamage = Prefab("BombFireDamage");
		Trigger(behavior.fireDamage, 2f);
		FireRuneExplosion explosion = behavior.fireDamage.AddComponent<FireRuneExplosion>();
		explosion.isBomb = true;
		explosion.explosionPrefab = behavior.explosionParticles;
		explosion.damageText = Get("Utility/DamageText");
		return bomb;
	}

	// The chest FishDrops reads its loot tables from (ItemPrefab/Chest): world pickups by kind and rarity, health drops.
	static GameObject Chest() {
		GameObject chest = Prefab("Chest");
		chest.AddComponent<SpriteRenderer>();
		BoxCollider2D box = chest.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		box.size = new Vector2(2, 2);
		Common.Part("Facial", chest, 0, 1);
		GameObject face = Common.Part("ChestFace", chest, 0, 0.5f);
		face.AddComponent<SpriteRenderer>();
		face.AddComponent<Rigidbody2D>().gravityScale = 0;
		face.AddComponent<BoxCollider2D>().isTrigger = true;
		GameObject icon = Common.Part("MiniMapIcon", chest, 0, 0);
		icon.AddComponent<SpriteRenderer>();
		TreasureChestOpen open = chest.AddComponent<TreasureChestOpen>();
		open.miniMapIcon = icon.transform;
		open.credits = Get("Credit");
		open.commonConsumables = Pool(2, ItemQuality.Common, false);
		open.uncommonConsumables = Pool(2, ItemQuality.Uncommon, false);
		open.rareConsumables = Pool(2, ItemQuality.Rare, false);
		open.epicConsumables = Pool(2, ItemQuality.Epic, false);
		open.legendaryConsumables = Pool(2, ItemQuality.Legendary, false);
		open.commonBoatRune = Pool(1, ItemQuality.Common, false);
		open.uncommonBoatRune = Pool(1, ItemQuality.Uncommon, false);
		open.rareBoatRune = Pool(1, ItemQuality.Rare, false);
		open.epicBoatRune = Pool(1, ItemQuality.Epic, false);
		open.legendaryBoatRune = Pool(1, ItemQuality.Legendary, false);
		open.commonWeaponRune = Pool(0, ItemQuality.Common, false);
		open.uncommonWeaponRune = Pool(0, ItemQuality.Uncommon, false);
		open.rareWeaponRune = Pool(0, ItemQuality.Rare, false);
		open.epicWeaponRune = Pool(0, ItemQuality.Epic, false);
		open.legendaryWeaponRune = Pool(0, ItemQuality.Legendary, false);
		open.commonHealthDrop = new[] { Get("ItemPrefab/Consumables/RepairShip1") };
		open.uncommonHealthDrop = new[] { Get("ItemPrefab/Consumables/RepairShip2") };
		open.rareHealthDrop = new[] { Get("ItemPrefab/Consumables/RepairShip3") };
		open.healthBonus = new[] { Get("IncreaseMaxHealth1"), Get("IncreaseMaxHealth2"), Get("IncreaseMaxHealth3") };
		open.chanceOfMaximumHealthIncrease = 20;
		return chest;
	}

	// A pickup in the world: sprite, body, a trigger on the Vacuum layer (which the ship's vacuum and the tooltip ray see), tags.
	static GameObject Drop(string name, float radius, params string[] tags) {
		GameObject go = Prefab(name);
		go.layer = LayerMask.NameToLayer("Vacuum");
		go.AddComponent<SpriteRenderer>();
		Rigidbody2D body = go.AddComponent<Rigidbody2D>();
		body.gravityScale = 0;
		body.drag = 1;
		Trigger(go, radius);
		foreach (string tag in tags)
			go.AddTag(tag);
		return go;
	}

	static void Trigger(GameObject go, float radius) {
		CircleCollider2D c = go.AddComponent<CircleCollider2D>();
		c.isTrigger = true;
		c.radius = radius;
	}

	static GameObject Prefab(string name, bool ui = false) {
		GameObject go = Engine.NewPrefab(name);
		if (ui)
			go.AddComponent<RectTransform>();
		return go;
	}

	static void Register(string path, GameObject prefab) {
		Resources.Register(path, prefab);
		prefabs[path] = prefab;
	}
}
