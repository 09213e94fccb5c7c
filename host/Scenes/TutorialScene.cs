using UnityEngine;
using UnityEngine.UI;

// The guided tutorial: the ship, TutorialController on the BiomeController with its fish, chest and instruction sprites,
// the old man's dialog, the progress slider, the arrow and the Skip button.
static class TutorialScene {

	// The old man's lines: the tag-selector picks the one for the step the player has just reached (tutorialStep before it
	// goes up), so line N asks for what completes step N+1.
	const string Dialog = @"<?xml version=""1.0"" encoding=""utf-8""?>
<dialog name=""TutorialDialog"">
	<text_group type=""tag-selector"" tagKey=""tutorialStep"" tagDefaultVal=""0"" actor=""Player"">
		<text tagVal=""0"" dur=""2"">Ahoy! Let's see if you still know how to fly this old tub.</text>
		<text tagVal=""1"" dur=""3"">Steer and thrust with W, A, S and D.</text>
		<text tagVal=""2"" dur=""3"">A fish! Aim with the mouse and throw your spear with the left button.</text>
		<text tagVal=""3"" dur=""3"">Tap Space to boost.</text>
		<text tagVal=""4"" dur=""3"">Hold Space a little longer for a stronger boost.</text>
		<text tagVal=""5"" dur=""3"">Hold Space longer still: the strongest boost uses all three charges.</text>
		<text tagVal=""6"" dur=""3"">Hold the right button to charge the harpoon, let go to throw it.</text>
		<text tagVal=""7"" dur=""3"">That Ice Piercer has weak points. Harpoon them!</text>
		<text tagVal=""8"" dur=""3"">When a weak point breaks, press the harpoon again to rip it off.</text>
		<text tagVal=""9"" dur=""3"">A chest! Fly into it; the key from the fish opens it.</text>
		<text tagVal=""10"" dur=""3"">Open the inventory with Tab and put a rune in a spear slot.</text>
		<text tagVal=""11"" dur=""3"">Use an item on your belt with Q or E.</text>
		<text tagVal=""12"" dur=""2"">Well done. Off to the map with you!</text>
	</text_group>
</dialog>";

	static GameObject chest;

	public static void Register() {
		Resources.Register("Dialogs/TutorialDialog", new TextAsset(Dialog));
		chest = Chest("TutorialChest", "ItemPrefab/SpearRunes/DamageRune1", "ItemPrefab/Consumables/RepairShip1");
		Engine.RegisterScene("Tutorial", Build);
	}

	// A key-locked chest that drops the given items (paths under Resources) instead of random loot.
	static GameObject Chest(string name, params string[] items) {
		GameObject chest = Engine.NewPrefab(name);
		BoxCollider2D box = chest.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		box.size = new Vector2(2, 2);
		chest.AddComponent<SpriteRenderer>();
		Part("Facial", chest, 0, 1);
		GameObject face = Part("ChestFace", chest, 0, 0.5f);
		face.AddComponent<Rigidbody2D>().gravityScale = 0;
		face.AddComponent<BoxCollider2D>().isTrigger = true;
		GameObject icon = Part("MiniMapIcon", chest, 0, 0);
		icon.AddComponent<SpriteRenderer>();
		TreasureChestOpen open = chest.AddComponent<TreasureChestOpen>();
		open.miniMapIcon = icon.transform;
		open.overrideItems = new GameObject[items.Length];
		for (int i = 0; i < items.Length; i++)
			open.overrideItems[i] = Items.Get(items[i]);
		return chest;
	}

	static GameObject Part(string name, GameObject parent, float x, float y) {
		GameObject go = Engine.NewPrefab(name);
		go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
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

		Slider progress = Common.Make("TutorialProgress", canvas).AddComponent<Slider>();
		progress.maxValue = 12;
		Common.Make("TutorialArrow", null, false).AddComponent<SpriteRenderer>();
		Common.GUIButton("SkipButton", canvas, ButtonName.TutorialScreen_Skip, "Skip");
	}
}
