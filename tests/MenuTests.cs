/*
 * Drives the game's menu, options, stats and save flows through scripted input, then checks the
 * scenes, UI objects, static Global state and saved files that result. Each test begins with
 * Play.Fresh, feeds timed clicks, presses, slides and waits through Play.Input, and reads results
 * back with GameObject.Find, where a null result stands for the object not being on screen.
 * Restart and Load share the save folder in Application.persistentDataPath. Restart carries that
 * folder into a fresh run so that options and stats saved in one run can be checked in the next,
 * and Load deserializes a single file from it.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests {
	// Starts the program again on scene, keeping the save folder of the last run.
	static void Restart(string scene) {
		// The folder is read before Play.Fresh and written back after it, so the new run sees the
		// files the last run saved rather than starting empty.
		string save = Application.persistentDataPath;
		Play.Fresh();
		Application.persistentDataPath = save;
		Engine.LoadScene(scene);
	}

	/// <summary>
	/// Opens the named file in the save folder and casts what BinaryFormatter returns to T; a
	/// missing file or a different stored type throws and fails the calling test.
	/// </summary>
	static T Load<T>(string file) {
		using (FileStream stream = File.OpenRead(Path.Combine(Application.persistentDataPath, file)))
			return (T)new BinaryFormatter().Deserialize(stream);
	}

	[Fact]
	public void StoryLeadsToStartBySkipByStartOrByScrollingPastItsEnd() {
		// There are three separate runs; the first two wait 2.5 seconds before acting, then allow
		// 2 seconds for the switch to Start.
		Play.Fresh("Story");
		Play.Input("wait 2.5", "click SkipButton", "wait 2");
		Assert.Equal("Start", Application.loadedLevelName);

		Play.Fresh("Story");
		Play.Input("wait 2.5", "press StartButton", "wait 2");
		Assert.Equal("Start", Application.loadedLevelName);

		// With no input, Story is still loaded at 29 seconds and has become Start by 31, which
		// brackets when the scroll runs out.
		Play.Fresh("Story");
		Play.Input("wait 29");
		Assert.Equal("Story", Application.loadedLevelName);
		Play.Input("wait 2");
		Assert.Equal("Start", Application.loadedLevelName);
	}

	[Fact]
	public void MainMenuSlidesToEachPanelBackReturnsAndStartLeadsToTutorial() {
		Play.Fresh("Start");
		// The menu's anchored position tells which panel is on screen: (0, 1080) options, (1920,
		// 0) stats, (0, -1080) credits, (-1920, 0) file and character select, and zero for the
		// main panel.
		RectTransform menu = GameObject.Find("MainMenuController").GetComponent<RectTransform>();
		Play.Input("wait 2.5");
		Assert.Null(GameObject.Find("BackButton"));
		Play.Input("click OptionsButton", "wait 1");
		Assert.Equal(new Vector2(0, 1080), menu.anchoredPosition);
		Play.Input("click BackButton", "wait 1", "click PlayerStatsButton", "wait 1");
		Assert.Equal(new Vector2(1920, 0), menu.anchoredPosition);
		Play.Input("click BackButton", "wait 1", "click CreditsButton", "wait 1");
		Assert.Equal(new Vector2(0, -1080), menu.anchoredPosition);
		Play.Input("click BackButton", "wait 1");
		Assert.Equal(Vector2.zero, menu.anchoredPosition);
		Assert.Null(GameObject.Find("BackButton"));

		// Picking file 2 swaps FileSelect for the character select. Back from there returns to
		// FileSelect rather than to the main panel. File 1 then Start Game loads Tutorial.
		Play.Input("click PlayGameButton", "wait 1", "click File2Button");
		Assert.Equal(new Vector2(-1920, 0), menu.anchoredPosition);
		Assert.Null(GameObject.Find("FileSelect"));
		Play.Input("click BackButton");
		Assert.NotNull(GameObject.Find("FileSelect"));
		Assert.Null(GameObject.Find("CharacterSelect"));
		Play.Input("click File1Button", "click StartGameButton", "wait 2");
		Assert.Equal("Tutorial", Application.loadedLevelName);

		Play.Fresh("Start");
		Play.Input("wait 2.5", "click ExitButton");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void LoaderOpensIgnoresRequestsWhileMovingAndLoadsOnceClosed() {
		Play.Fresh("Start");
		Loader loader = GameObject.Find("Loader").GetComponent<Loader>();
		// After 1 plus 1.5 seconds the opening fade has run its full fadeTime, so lerpTimer has
		// reached it, the Block and Fade overlays are gone, and Start is still the loaded scene.
		Play.Input("wait 1", "press StartButton", "wait 1.5");
		Assert.True(Loader.hasStarted);
		Assert.Equal(loader.fadeTime, loader.lerpTimer);
		Assert.Null(GameObject.Find("Loader/Block"));
		Assert.Null(GameObject.Find("Loader/Fade"));
		Assert.Equal("Start", Application.loadedLevelName);

		// A second StartButton press sets canClose and brings both overlays back, which starts the
		// closing move.
		Play.Input("press StartButton", "wait 1");
		Assert.True(loader.GetComponent<Animator>().GetBool("canClose"));
		Assert.NotNull(GameObject.Find("Loader/Block"));
		Assert.NotNull(GameObject.Find("Loader/Fade"));
		// This request arrives while the loader is closing. Start is still loaded at 0.6 seconds
		// and Tutorial, not DemoOver, is loaded by 1 second, so the request made during the move
		// is dropped and whipeSave is left false.
		Global.LoadLevel("DemoOver");
		Play.Input("wait 0.6");
		Assert.Equal("Start", Application.loadedLevelName);
		Play.Input("wait 0.4");
		Assert.Equal("Tutorial", Application.loadedLevelName);
		Assert.False(Global.whipeSave);
	}

	[Fact]
	public void OptionsApplyAndSaveResolutionVolumesBrightnessFullscreenAndRebindingAcrossARestart() {
		Play.Fresh("Start");
		// Choosing a resolution entry closes the list and applies the new width at once.
		Play.Input("wait 2.5", "click OptionsButton", "wait 1", "click ResolutionButton", "click Entry(Clone)#7");
		Assert.Null(GameObject.Find("ResolutionsPanel"));
		Assert.Equal(1366, Screen.width);
		Play.Input("slide MusicSlider -20", "slide SfxSlider -10", "slide BrightnessSlider 1.5");
		// Clicking BoostButton then InventoryButton leaves Boost showing the prompt and
		// Inventory's label empty, and the following press of B binds Boost.
		Play.Input("click FullscreenToggle", "click BoostButton", "click InventoryButton");
		Assert.Equal("Press a button..", GameObject.Find("BoostButton/Text").GetComponent<Text>().text);
		Assert.Equal("", GameObject.Find("InventoryButton/Text").GetComponent<Text>().text);
		Play.Input("press B");
		Input.Hold("B", true);
		Assert.True(CustomControls.GetButton("Boost"));
		Input.Hold("B", false);

		// The options file stores the resolution as width, height and the two aspect parts. The
		// single toggle click is saved as isFullscreen false.
		Global.OptionsData saved = Load<Global.OptionsData>("playerOptions.dat");
		Assert.Equal(new[] { 1366, 768, 16, 9 }, saved.resolution);
		Assert.Equal(-20f, saved.musicVol);
		Assert.Equal(-10f, saved.sfxVol);
		Assert.Equal(1.5f, saved.brightness);
		Assert.False(saved.isFullscreen);

		// After the restart each saved value is back in place: the binding label and the
		// customInput map, the resolution label formatted as width x height (aspect), the music
		// slider, the camera gamma and the toggle.
		Restart("Start");
		Play.Input("wait 0.1");
		Assert.Equal("B", GameObject.Find("BoostButton/Text").GetComponent<Text>().text);
		Assert.Equal(KeyCode.B, Global.customInput["Boost"]);
		Assert.Equal("1366x768 (16:9)", GameObject.Find("ResolutionButton/Text").GetComponent<Text>().text);
		Assert.Equal(-20f, GameObject.Find("MusicSlider").GetComponent<Slider>().value);
		Assert.Equal(1.5f, GameObject.Find("Main Camera").GetComponent<GammaCorrectionEffect>().gamma);
		Assert.False(GameObject.Find("FullscreenToggle").GetComponent<Toggle>().isOn);
	}

	[Fact]
	public void StatsScreenListsTheSavedStatsAndSwitchesTabs() {
		Play.Fresh("Start");
		Play.Input("wait 2.5");
		// The score is raised by 2 in this run and by 1 in the next, so after the second restart
		// the display should show best + 3.
		float best = Global.playerStatsData.GetStat("bestScore");
		SteamController.SetStat("bestScore", best + 2);
		// Steam hands back on each start what it stored, and the score goes on from there
		Restart("Start");
		Play.Input("wait 0.1");
		SteamController.SetStat("bestScore", Global.playerStatsData.GetStat("bestScore") + 1);

		Restart("Start");
		Play.Input("wait 2.5", "click PlayerStatsButton", "wait 1");
		Text stats = GameObject.Find("StatsDisplay").GetComponent<Text>();
		Assert.StartsWith("best Score: " + (best + 3) + "\navg Score: 0\nplays: 0\n", stats.text);
		// The stats text has 15 newline-ended lines and ends with the total items line.
		Assert.Equal(15, stats.text.Split('\n').Length - 1);
		Assert.EndsWith("total Items Obtained: 0\n", stats.text);

		// Even after RelativeTab is clicked twice, both panels still show their loading text. The
		// selected tab turns white while the others keep another colour.
		Play.Input("click AchievementsTab", "click RelativeTab", "click RelativeTab");
		Assert.Equal("Loading Achievements.", stats.text);
		Assert.Equal("Loading Relative Scores.", GameObject.Find("ScoreboardDisplay").GetComponent<Text>().text);
		Assert.Equal(Color.white, GameObject.Find("AchievementsTab").GetComponent<Image>().color);
		Assert.NotEqual(Color.white, GameObject.Find("StatsLogTab").GetComponent<Image>().color);
		// back on the stats log the stats show again
		Play.Input("click StatsLogTab");
		Assert.StartsWith("best Score: " + (best + 3) + "\navg Score: 0\n", stats.text);
	}

	[Fact]
	public void SteamReceivesStatsAndStoresABetterScoreWhichTheQKeyLeavesAlone() {
		// Console output is captured so Steam log messages can be counted; the finally block
		// restores the original writer even when an assertion throws.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try {
			Play.Fresh("Start");
			Play.Input("wait 1");
			float best = Global.playerStatsData.GetStat("bestScore");
			// The q key changes neither the in-memory best score nor the save folder, where
			// playerStats.dat stays absent.
			Play.Input("press q", "wait 0.1");
			Assert.Equal(best, Global.playerStatsData.GetStat("bestScore"));
			Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "playerStats.dat")));
			// Within 0.1 seconds a higher score set through SteamController reaches Steam's stat,
			// the in-memory stats and the saved playerStats.dat.
			SteamController.SetStat("bestScore", best + 1);
			Play.Input("wait 0.1");
			float steam;
			Steamworks.SteamUserStats.GetStat("bestScore", out steam);
			Assert.Equal(best + 1, steam);
			Assert.Equal(best + 1, Global.playerStatsData.GetStat("bestScore"));
			Assert.Equal(best + 1, Load<Global.PlayerStatsData>("playerStats.dat").GetStat("bestScore"));
			// The two LeftShift+Tab presses open and then close the overlay, producing the paired
			// log lines checked below.
			Play.Input("press LeftShift+Tab", "wait 0.1", "press LeftShift+Tab", "wait 0.1");
		} finally {
			Console.SetOut(console);
		}
		// two requests (SteamController.Start, SteamStatsAndAchievements.Update), each answered to both
		Assert.Equal(4, log.ToString().Split("Received stats and achievements from Steam").Length - 1);
		Assert.DoesNotContain("GetAchievement failed", log.ToString());
		Assert.Contains("StoreStats - success", log.ToString());
		Assert.Contains("Steam Overlay has been activated.\nSteam Overlay has been closed.", log.ToString());
	}

	[Fact]
	public void MapSaveRestoresCreditsHealthKeysAndItemsIntoTheirSlotsInTheHunt() {
		// the save a won hunt left: its credits, health, keys, bounty and items with the slots they were in
		Play.Fresh();
		// The GameData arrays are parallel, with index i holding an item type, its parent name
		// and, for bag items, a saved X. A numeric name picks a cell: index 0 with "3" lands in
		// inventoryArray[3] at x 4, and consumable index 3 with "0" lands in beltOne[0]. A named
		// parent is a spear or ship rune slot.
		Global.GameData hunt = new Global.GameData { playerCredits = 500, playerHealth = 80, playerKeys = 2, playerBounty = 900 };
		hunt.spearTypes[0] = SpearRuneType.DamageRune1;
		hunt.itemParentNames[0] = "3";
		hunt.itemSaveLocationX[0] = 4;
		hunt.spearTypes[1] = SpearRuneType.FireRune1;
		hunt.itemParentNames[1] = "RuneSlot2";
		hunt.shipTypes[2] = ShipRuneType.SpeedRune1;
		hunt.itemParentNames[2] = "BoatRuneSlot4";
		hunt.consumableTypes[3] = ConsumableType.Bombs1;
		hunt.itemParentNames[3] = "0";
		using (FileStream file = File.Create(Path.Combine(Application.persistentDataPath, "playerInfo1.dat")))
			new BinaryFormatter().Serialize(file, hunt);

		Engine.LoadScene("Map");
		Play.Input("wait 2.5");
		Assert.Equal("Credits: 500", GameObject.Find("MapCanvas/Inventory/CreditsText").GetComponent<Text>().text);
		Assert.Equal(ShipRuneType.SpeedRune1, GameObject.Find("BoatRuneSlot4").GetComponentInChildren<BaseShipRune>().shipRuneType);
		// Clicking the bounty node and waiting 9 seconds enters CrystalBiome. Credits, health and
		// keys carry over, but bounty reads 0 there.
		Play.Input("click BountyNode(Clone)", "wait 9");
		Assert.Equal("CrystalBiome", Application.loadedLevelName);

		PlayerController player = GameObject.Find("Player").GetComponent<PlayerController>();
		Assert.Equal(500f, player.credits);
		Assert.Equal(80f, player.health);
		Assert.Equal(2, player.keys);
		Assert.Equal(0f, player.bounty);
		Inventory inventory = GameObject.Find("GameCanvas").GetComponent<Inventory>();
		BaseRune bagged = inventory.inventoryArray[3].GetComponentInChildren<BaseRune>(true);
		Assert.Equal(SpearRuneType.DamageRune1, bagged.spearRuneType);
		Assert.Equal(new Vector3(4, 0, 0), bagged.transform.localPosition);
		// The slot number is one above the array index: RuneSlot2 fills spear rune[1] and
		// BoatRuneSlot4 fills shipRunes[3].
		Assert.Equal(SpearRuneType.FireRune1, GameObject.Find("RuneSlot2").GetComponentInChildren<BaseRune>().spearRuneType);
		Assert.Equal(SpearRuneType.FireRune1, player.GetComponent<SpearManager>().rune[1].spearRuneType);
		Assert.Equal(ShipRuneType.SpeedRune1, GameObject.Find("BoatRuneSlot4").GetComponentInChildren<BaseShipRune>().shipRuneType);
		Assert.Equal(ShipRuneType.SpeedRune1, player.shipRunes[3].shipRuneType);
		Assert.Equal(ConsumableType.Bombs1, inventory.beltOne[0].GetComponent<BaseConsumable>().consumableType);
	}

	[Fact]
	public void DemoOverReplaysAndTheMapOverlayOpensLinksQuitsOrHides() {
		// a lost hunt's Continue: Global.Reset(), then DemoOver
		Play.Fresh("Start");
		Global.Reset();
		Engine.LoadScene("DemoOver");
		Play.Input("wait 2.5", "click ReplayButton", "wait 2");
		Assert.Equal("Start", Application.loadedLevelName);

		Play.Fresh("Map");
		// The four link buttons record their addresses in click order. PlayDemoAgain then hides
		// the overlay without asking to quit.
		Play.Input("wait 2.5", "click WebsiteButton", "click FacebookButton", "click TwitterButton", "click PreOrderButton");
		Assert.Equal(new[] { "http://www.examplegame.example", "http://www.facebook.com/examplegame", "http://www.twitter.com/examplegame",
			"https://www.kickstarter.com/projects/examplestudio/examplegame?token=TOKEN_PLACEHOLDER" }, Application.openedUrls);
		Play.Input("click PlayDemoAgainButton");
		Assert.Null(GameObject.Find("DemoOverScreen"));
		Assert.False(Application.quitRequested);

		Play.Fresh("DemoOver");
		Play.Input("wait 2.5", "click ExitButton");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void EscapeTogglesTheQuitPanelCloseHidesItAndQuitEnds() {
		Play.Fresh("Map");
		Play.Input("wait 2.5");
		Assert.Null(GameObject.Find("QuitGame"));
		// Escape shows QuitGame without pausing, since timeScale stays 1, and a second Escape
		// hides it again.
		Play.Input("press Escape");
		Assert.NotNull(GameObject.Find("QuitGame"));
		Assert.Equal(1f, Time.timeScale);
		Play.Input("press Escape");
		Assert.Null(GameObject.Find("QuitGame"));
		Play.Input("press Escape", "click CloseButton");
		Assert.Null(GameObject.Find("QuitGame"));
		Assert.False(Application.quitRequested);
		Play.Input("press Escape", "click QuitButton");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void ReboundKeysDriveTheHalvesOfAnAxisAndARebindReplacesTheKey() {
		Play.Fresh("Start");
		Play.Input("wait 2.5", "click OptionsButton", "click GoUpButton", "press W", "click GoDownButton", "press S");
		Input.Hold("W", true);
		Assert.Equal(1f, CustomControls.GetAxis("Vertical"));
		// While both halves are held the axis reads 0. After the wait, releasing W leaves S alone
		// and gives -1.
		Input.Hold("S", true);
		Assert.Equal(0f, CustomControls.GetAxis("Vertical"));
		Play.Input("wait 0.1");
		Input.Hold("W", false);
		Assert.Equal(-1f, CustomControls.GetAxis("Vertical"));
		Input.Hold("S", false);
		// Once no bound key is held, the raw Vertical value of 0.4 passes through. Holding a bound
		// key overrides it with 1. Horizontal, which is not rebound here, passes -0.3 through.
		Input.SetAxis("Vertical", 0.4f);
		Play.Input("wait 0.1");
		Assert.Equal(0.4f, CustomControls.GetAxis("Vertical"));
		Input.Hold("W", true);
		Assert.Equal(1f, CustomControls.GetAxis("Vertical"));
		Input.Hold("W", false);
		Input.SetAxis("Horizontal", -0.3f);
		Assert.Equal(-0.3f, CustomControls.GetAxis("Horizontal"));

		// Rebinding GoUp to UpArrow replaces W: W alone now gives 0, UpArrow gives 1, and the
		// button label shows the key's name.
		Play.Input("wait 0.1", "click GoUpButton", "press UpArrow");
		Input.SetAxis("Vertical", 0);
		Input.Hold("W", true);
		Assert.Equal(0f, CustomControls.GetAxis("Vertical"));
		Input.Hold("UpArrow", true);
		Assert.Equal(1f, CustomControls.GetAxis("Vertical"));
		Assert.Equal("UpArrow", GameObject.Find("GoUpButton/Text").GetComponent<Text>().text);
	}

	[Fact]
	public void RivalsStaySortedByScoreAndResetBringsBackTheFour() {
		Play.Fresh("Start");
		// A player score of 12000 sorts one rival to the front. Global.Reset restores the four in
		// their starting order, sets currentLevel back to 1 and empties bountyQueue.
		Contestant.SetPlayerScore(12000);
		Assert.Equal(new[] { "Old Man", "Xezemoth", "Emerald Jones", "Rade Lawson" }, Contestant.list.ConvertAll(c => c.name));
		Global.currentLevel = 3;
		Global.bountyQueue.Enqueue(new LevelData(1, BiomeType.Crystal));
		Global.Reset();
		Assert.Equal(new[] { "Xezemoth", "Emerald Jones", "Rade Lawson", "Old Man" }, Contestant.list.ConvertAll(c => c.name));
		Assert.Equal(1, Global.currentLevel);
		Assert.Empty(Global.bountyQueue);
	}

	[Fact]
	public void ASavedRuneForAnAlreadyFilledSpearSlotLeavesTheEquippedRuneOnTheSpear() {
		// Both saved runes name RuneSlot2. The first, FireRune1, keeps the slot, and the object in
		// the slot is the very rune the spear holds at index 1.
		Global.GameData hunt = new Global.GameData { playerHealth = 100 };
		hunt.spearTypes[0] = SpearRuneType.FireRune1;
		hunt.itemParentNames[0] = "RuneSlot2";
		hunt.spearTypes[1] = SpearRuneType.DamageRune1;
		hunt.itemParentNames[1] = "RuneSlot2";
		MapTests.Start("CrystalBiome", hunt);
		Play.Input("wait 6");
		BaseRune equipped = GameObject.Find("RuneSlot2").GetComponentInChildren<BaseRune>();
		Assert.Equal(SpearRuneType.FireRune1, equipped.spearRuneType);
		Assert.Same(equipped, GameObject.Find("Player").GetComponent<SpearManager>().rune[1]);
	}
}
