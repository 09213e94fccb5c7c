using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

// The guided tutorial: the ship, TutorialController on the BiomeController with its fish, chest and instruction sprites,
// the old man's dialog (Data/Dialogs/TutorialDialog.xml), the progress slider, the arrow and the Skip button.
static class TutorialScene {

	static GameObject chest;

	public static void Register() {
		RegisterDialog("TutorialDialog");
		chest = Chest("TutorialChest", "ItemPrefab/SpearRunes/DamageRune1", "ItemPrefab/Consumables/RepairShip1");
		Engine.RegisterScene("Tutorial", Build);
	}

	// The dialog script Data/Dialogs/name.xml, shipped beside the program, as the TextAsset Resources/Dialogs/name. The files hold
	// no XML comments (DialogTreeTextGroup takes every child node for a line or a pause). In TutorialDialog line N shows as
	// tutorialStep goes from N to N+1 and asks for what completes step N+1.
	public static void RegisterDialog(string name) {
		Resources.Register("Dialogs/" + name, new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "Dialogs", name + ".xml"))));
	}

	// A key-locked chest that drops the given items (paths under Resources) instead of random loot.
	static GameObject Chest(string name, params string[] items) {
		GameObject chest = Engine.NewPrefab(name);
		BoxCollider2D box = chest.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		box.size = new Vector2(2, 2);
		chest.AddComponent<SpriteRenderer>();
		Common.Part("Facial", chest, 0, 1);
		GameObject face = Common.Part("ChestFace", chest, 0, 0.5f);
		face.AddComponent<Rigidbody2D>().gravityScale = 0;
		face.AddComponent<BoxCollider2D>().isTrigger = true;
		GameObject icon = Common.Part("MiniMapIcon", chest, 0, 0);
		icon.AddComponent<SpriteRenderer>();
		TreasureChestOpen open = chest.AddComponent<TreasureChestOpen>();
		open.miniMapIcon = icon.transform;
		open.overrideItems = new GameObject[items.Length];
		for (int i = 0; i < items.Length; i++)
			open.overrideItems[i] = Items.Get(items[i]);
		return chest;
	}

	static void Build() {
		Transform canvas = Ship.Build(true);

		GameObject controller = Common.Make("BiomeController", null, false);
		TutorialController tutorial = controller.AddComponent<TutorialController>();
		tutorial.minnow = Fish.Get("CrystalPiranha");
		tutorial.icepiercer = Fish.Get("CrystalIcePiercer");
		tutorial.chest = chest;
		tutorial.blankSprite = new Sprite();
		tutorial.instructionsSpritesPC = new Sprite[13];
		for (int i = 0; i < tutorial.instructionsSpritesPC.Length; i++) {
			tutorial.instructionsSpritesPC[i] = new Sprite();
			tutorial.instructionsSpritesPC[i].name = "Instructions" + (i + 1);
		}
		Common.Make("ChestSpawner", null, false);

		GameObject dialog = Common.Make("Dialog", canvas);
		dialog.AddComponent<DialogController>();
		GameObject bubble = Common.Make("SpeechBubble", dialog.transform);
		Common.Text("TextBox", bubble.transform, "");
		Common.Make("Background", bubble.transform).AddComponent<Image>();
		// the speaker of the dialog's lines (its actor), whose portrait the speech bubble sits on
		Common.Make("Old Man", canvas).transform.localPosition = new Vector3(-800, -400, 0);

		Slider progress = Common.Make("TutorialProgress", canvas).AddComponent<Slider>();
		progress.maxValue = 12;
		Common.Make("TutorialArrow", null, false).AddComponent<SpriteRenderer>();
		Common.GUIButton("SkipButton", canvas, ButtonName.TutorialScreen_Skip, "Skip");
	}
}
