using UnityEngine;

// Registers the game's scenes and prefabs with the engine stand-in (once; tests call it too).
public static class Game {
	public const string FirstScene = "Presents";
	static bool registered;

	public static void Register() {
		if (registered)
			return;
		registered = true;
		Items.Register();
		Menus.Register();
		Ship.Register();
		Fish.Register();
		DesertTropicalFish.Register();
		TutorialScene.Register();
		MapScene.Register();
		Biomes.Register();
		Legacy.Register();
	}
}
