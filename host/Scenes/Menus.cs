/*
 * Registers an empty AudioMixer under the "Audio/AudioMixer" resource path and four menu scenes
 * built from code. Each builder makes a Canvas with the door Loader. Most buttons are GUIButtons,
 * whose ButtonName chooses the action. Start also creates the Steam objects before the UI and lays
 * out its menu panels one screen width or height apart around MainMenuController. Panel,
 * PlayerStats, Options and DropDown are helpers that only Start uses.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

// The menu scenes: the splash (Presents), Story, Start (title, main menu, options, player stats, Steam) and DemoOver.
static class Menus {

	/// <summary>
	/// The crawl text that BuildStory puts on its scrolling text.
	/// </summary>
	const string StoryText = "Space is full of fish, and fish are worth money.\n"
		+ "Four hunters compete for the bounties on the biggest of them:\n"
		+ "Xezemoth, Emerald Jones, Rade Lawson and the Old Man.\n"
		+ "Take a bounty, fly out with your spear and harpoon, and bring back the catch.";

	public static void Register() {
		// The mixer resource is registered before any scene, alongside them in the same call.
		Resources.Register("Audio/AudioMixer", new AudioMixer());
		Engine.RegisterScene("Presents", BuildPresents);
		Engine.RegisterScene("Story", BuildStory);
		Engine.RegisterScene("Start", BuildStart);
		Engine.RegisterScene("DemoOver", BuildDemoOver);
	}

	// The first scene: writes a fresh save and goes on to Story once the doors have opened (0.3 s + 1.75 s).
	static void BuildPresents() {
		// Presents makes no camera, unlike Start.
		Transform canvas = Common.Canvas();
		Common.Loader(canvas);
		Presents presents = Common.Make("Presents", canvas).AddComponent<Presents>();
		presents.time = 3f;
		Common.Text("PresentsText", presents.transform, "Presents");
	}

	// The story crawl: scrolls past endPosY to Start; StartButton or Skip go there too.
	static void BuildStory() {
		Transform canvas = Common.Canvas();
		Common.Loader(canvas);
		// The RawImage's PlayMovie gets a new MovieTexture object.
		GameObject raw = Common.Make("RawImage", canvas);
		raw.AddComponent<RawImage>();
		raw.AddComponent<PlayMovie>().movie = new MovieTexture();
		Text text = Common.Text("StoryText", canvas, StoryText);
		// The text starts at y = -400 and scrolls to endPosY = 800, 1200 units in all, at speed
		// 40.
		text.transform.localPosition = new Vector3(0, -400, 0);
		TextScroll scroll = text.gameObject.AddComponent<TextScroll>();
		scroll.speed = 40;
		scroll.endPosY = 800;
		// The Skip button is flagged with isStoryScreen.
		Common.GUIButton("SkipButton", canvas, ButtonName.StoryScreen_Skip, "Skip").isStoryScreen = true;
	}

	// The title ("press Start" goes to Tutorial) and the sliding main menu with its panels.
	static void BuildStart() {
		// Steam first: SteamController.Start loads playerStats.dat before the stats panel shows it
		new GameObject("SteamManager").AddComponent<SteamManager>();
		new GameObject("SteamController").AddComponent<SteamController>();
		new GameObject("SteamStatsAndAchievements").AddComponent<SteamStatsAndAchievements>();
		new GameObject("SteamScript").AddComponent<SteamScript>();
		Common.MainCamera();
		Transform canvas = Common.Canvas();
		Common.Loader(canvas);

		// The title and CharacterSelect's StartGameButton both send StartScreen_Start. Only the
		// title sets isStartScreen.
		GUIButton title = Common.GUIButton("Title", canvas, ButtonName.StartScreen_Start, "Press Start");
		title.isStartScreen = true;
		// it floats up and down
		UIFXHover hover = title.gameObject.AddComponent<UIFXHover>();
		// The title hovers 10 units over a time of 1.
		hover.dist = 10;
		hover.time = 1;

		Transform menu = Common.Make("MainMenuController", canvas).transform;
		menu.gameObject.AddComponent<MainMenuController>().lerpTime = 0.5f;

		// Panels sit one screen apart from the menu origin: FileSelect and CharacterSelect both at
		// (1920, 0), PlayerStats at (-1920, 0), Options at (0, -1080), Credits at (0, 1080).
		Transform main = Panel("MainMenu", menu, 0, 0);
		Common.GUIButton("PlayGameButton", main, ButtonName.MainMenuScreen_PlayGame, "Play");
		Common.GUIButton("PlayerStatsButton", main, ButtonName.MainMenuScreen_PlayerStats, "Player Stats");
		Common.GUIButton("OptionsButton", main, ButtonName.MainMenuScreen_Options, "Options");
		Common.GUIButton("CreditsButton", main, ButtonName.MainMenuScreen_Credits, "Credits");
		Common.GUIButton("ExitButton", main, ButtonName.MainMenuScreen_Exit, "Exit");

		Transform files = Panel("FileSelect", menu, 1920, 0);
		Common.GUIButton("File1Button", files, ButtonName.FileSelectScreen_File1, "File 1");
		Common.GUIButton("File2Button", files, ButtonName.FileSelectScreen_File2, "File 2");
		Common.GUIButton("File3Button", files, ButtonName.FileSelectScreen_File3, "File 3");

		Transform characters = Panel("CharacterSelect", menu, 1920, 0);
		Common.GUIButton("StartGameButton", characters, ButtonName.StartScreen_Start, "Start");

		PlayerStats(Panel("PlayerStats", menu, -1920, 0));
		Options(Panel("Options", menu, 0, -1080));
		Common.Text("CreditsText", Panel("Credits", menu, 0, 1080), "Credits");
		// Back hangs on the menu itself rather than on any panel.
		Common.GUIButton("BackButton", menu, ButtonName.MainMenuScreen_Back, "Back");
	}

	static Transform Panel(string name, Transform menu, float x, float y) {
		GameObject panel = Common.Make(name, menu);
		// The position is set through anchoredPosition, which works because Make gives every UI
		// object a RectTransform.
		panel.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
		return panel.transform;
	}

	// PlayerStatsController.GoToTab keys a tab by its parent and grandparent: "TopTen|LeftSection" ...
	static void PlayerStats(Transform panel) {
		PlayerStatsController stats = panel.gameObject.AddComponent<PlayerStatsController>();
		// The active tab is white and inactive tabs are mid grey.
		stats.activeTabColor = Color.white;
		stats.unactiveTabColor = new Color(0.5f, 0.5f, 0.5f, 1);
		Common.Text("ScoreboardDisplay", panel, "");
		Common.Text("StatsDisplay", panel, "");
		// The first name in each group is the section, and the rest are its tabs. Each tab button
		// sits under a holder named after the tab, so "TopTenTab" has parent TopTen and
		// grandparent LeftSection.
		string[][] sections = { new[] { "LeftSection", "TopTen", "Relative", "Friends" }, new[] { "RightSection", "StatsLog", "Achievements" } };
		foreach (string[] names in sections) {
			Transform section = Common.Make(names[0], panel).transform;
			for (int i = 1; i < names.Length; i++) {
				Button tab = Common.Button(names[i] + "Tab", Common.Make(names[i], section).transform, names[i]);
				// A tab passes its own object to GoToTab.
				tab.onClick.AddPersistentListener(stats, "GoToTab", tab.gameObject);
			}
		}
	}

	// OptionsController: its Block, the two drop-down panels (first child is the template), sliders, toggle and rebind buttons.
	static void Options(Transform panel) {
		OptionsController options = panel.gameObject.AddComponent<OptionsController>();
		Common.Make("Block", panel);

		Button resolution = DropDown("ResolutionsPanel", panel);
		// The entry passes itself to SetResolution. ResolutionButton toggles the entry's parent,
		// the drop-down panel.
		resolution.onClick.AddPersistentListener(options, "SetResolution", resolution.gameObject);
		Common.Button("ResolutionButton", panel, "", options, "TogglePanel", resolution.transform.parent.gameObject);
		Button language = DropDown("LanguagesPanel", panel);
		// The language entry only closes the panels; it takes no argument.
		language.onClick.AddPersistentListener(options, "ClosePanels");
		Common.Button("LanguageButton", panel, "English", options, "TogglePanel", language.transform.parent.gameObject);

		Slider music = Common.Make("MusicSlider", panel).AddComponent<Slider>();
		// Music and sfx sliders run from -80 to 0.
		music.minValue = -80;
		music.maxValue = 0;
		music.onValueChanged.AddPersistentListener(options, "SetMusicLevel");
		Slider sfx = Common.Make("SfxSlider", panel).AddComponent<Slider>();
		sfx.minValue = -80;
		sfx.maxValue = 0;
		sfx.onValueChanged.AddPersistentListener(options, "SetSfxLevel");
		Slider brightness = Common.Make("BrightnessSlider", panel).AddComponent<Slider>();
		// Brightness runs from the default minimum of 0 up to 2. Its value of 1 and the fullscreen
		// state are set before any listener is added, so building calls no setter.
		brightness.maxValue = 2;
		brightness.value = 1;
		brightness.onValueChanged.AddPersistentListener(options, "SetBrightnessLevel");
		Toggle fullscreen = Common.Make("FullscreenToggle", panel).AddComponent<Toggle>();
		fullscreen.isOn = true;
		fullscreen.onValueChanged.AddPersistentListener(options, "ToggleFullscreen");

		// Each of these eight buttons passes itself to BeginScanForInput.
		string[] rebind = { "GoUpButton", "GoDownButton", "GoLeftButton", "GoRightButton", "BoostButton", "InventoryButton", "UseItemLButton", "UseItemRButton" };
		foreach (string name in rebind) {
			Button button = Common.Button(name, panel, "");
			button.onClick.AddPersistentListener(options, "BeginScanForInput", button.gameObject);
		}
	}

	// A drop-down panel and its one entry, the template OptionsController copies (a copy's click passes the copy).
	static Button DropDown(string name, Transform parent) {
		Button entry = Common.Button("Entry", Common.Make(name, parent).transform, "");
		// The template entry is 200×30. Its parent is the panel named name, which the toggle
		// buttons hide and show.
		entry.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 30);
		return entry;
	}

	// The end of the demo: Replay goes to Start; the links open through Application.OpenURL.
	static void BuildDemoOver() {
		Transform canvas = Common.Canvas();
		Common.Loader(canvas);
		Common.Text("DemoOverText", canvas, "Thanks for playing the demo!");
		// The four link buttons and Exit reuse the Map screen's ButtonNames, and the pre-order
		// button is labelled "Kickstarter".
		Common.GUIButton("ReplayButton", canvas, ButtonName.DemoOverScreen_Replay, "Replay");
		Common.GUIButton("WebsiteButton", canvas, ButtonName.MapScreen_Website, "Website");
		Common.GUIButton("FacebookButton", canvas, ButtonName.MapScreen_Facebook, "Facebook");
		Common.GUIButton("TwitterButton", canvas, ButtonName.MapScreen_Twitter, "Twitter");
		Common.GUIButton("PreOrderButton", canvas, ButtonName.Pre_Order, "Kickstarter");
		Common.GUIButton("ExitButton", canvas, ButtonName.MapScreen_ExitDemo, "Exit");
	}
}
