/*
 * These tests drive the Tutorial and Map scenes through scripted input lines and engine frames.
 * They then check the save's tutorial step, the speech bubble's text and position, and which level
 * is loaded. Each test starts from Play.Fresh, so every check depends only on the inputs and waits
 * before it in the same test. Follow, Shoot and FlyTo turn a target's current position into mouse
 * or axis input, one frame at a time. The dialog tree tests load XML from Resources and run groups
 * by id without a scene.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests {
	static int Step() {
		// The unboxing cast needs the stored value to be a boxed int; any other stored type
		// throws.
		return (int)Global.saveData.data["tutorialStep"];
	}

	static string Line() {
		// Reads the bubble under Dialog by a fixed path, so a renamed child breaks every text
		// check.
		return GameObject.Find("Dialog").transform.Find("SpeechBubble/TextBox").GetComponent<Text>().text;
	}

	// Frames with the mouse kept on target, as the player's hand follows it.
	static void Follow(string target, float seconds) {
		// Float steps can add one extra frame; for example, 3 seconds at 0.02 gives about 150
		// frames.
		for (float t = 0; t < seconds; t += Program.FrameTime) {
			// The target is looked up again on each frame so a moving fish stays under the cursor;
			// a destroyed target makes Find return null and this line throws.
			Input.mousePosition = Camera.main.WorldToScreenPoint(GameObject.Find(target).transform.position);
			Engine.Step(Program.FrameTime);
		}
	}

	// button held for seconds while aiming at target.
	static void Shoot(string button, string target, float seconds) {
		// The release comes only after all of Follow's frames, so the button counts as held for
		// the whole time.
		Input.Hold(button, true);
		Follow(target, seconds);
		Input.Hold(button, false);
	}

	// The ship steered (W, A, S, D) straight at target until it is there.
	static void FlyTo(string target) {
		Transform ship = GameObject.Find("Player").transform;
		// The loop stops at 100 steps of 0.1 seconds, which is 10 seconds of game time, or once
		// the ship is within 0.5 units.
		for (int i = 0; i < 100 && Vector2.Distance(ship.position, GameObject.Find(target).transform.position) > 0.5f; i++) {
			// The direction is taken from the current positions on each step and normalised, which
			// keeps the axis values within -1 to 1.
			Vector2 way = (GameObject.Find(target).transform.position - ship.position).normalized;
			Input.SetAxis("Horizontal", way.x);
			Input.SetAxis("Vertical", way.y);
			Play.Input("wait 0.1");
		}
		// The axes are zeroed so the ship does not keep drifting into later steps.
		Play.Input("axis Horizontal 0", "axis Vertical 0");
	}

	[Fact]
	public void TutorialStepsAdvanceAsThePlayerDoesWhatEachAsksAndTheLastLeadsToMap() {
		Random.seed = 1;
		Play.Fresh("Tutorial");
		Slider progress = GameObject.Find("TutorialProgress").GetComponent<Slider>();
		Play.Input("wait 13");
		Assert.Equal(2, Step());
		// At both progress checks the slider equals the step minus one: step 2 gives 1 and step 13
		// gives 12.
		Assert.Equal(1, progress.value);
		Assert.Equal("Steer and thrust with W, A, S and D.", Line());
		// The bubble sits on the speaking actor's position.
		Assert.Equal(GameObject.Find("Old Man").transform.position, GameObject.Find("Dialog/SpeechBubble").transform.position);
		Play.Input("axis Vertical 1", "wait 2.5", "axis Vertical 0");
		Assert.Equal(3, Step());
		Assert.NotNull(GameObject.Find("CrystalPiranha"));
		Shoot("Shoot", "CrystalPiranha", 3);
		Play.Input("wait 3");
		// The fish can still be found after its health reaches zero, so its health is read here.
		Assert.True(GameObject.Find("CrystalPiranha").GetComponent<BasePathFindingAI>().currentHealth <= 0);
		Assert.Equal(4, Step());
		Assert.Equal("Tap Space to boost.", Line());
		// At step 4 a tap advances; a 0.4-second hold does not, as the next test shows.
		Play.Input("axis Vertical -1", "press Boost", "wait 1.5", "axis Vertical 0", "wait 3");
		Assert.Equal(5, Step());
		// The long wait lets step 5 finish before a longer hold is tried.
		Play.Input("axis Vertical 1", "hold Boost 0.4", "wait 1.5", "axis Vertical 0", "wait 20");
		Assert.Equal(6, Step());
		Play.Input("axis Vertical -1", "hold Boost 1", "wait 2", "axis Vertical 0", "wait 3");
		Assert.Equal(7, Step());
		Play.Input("hold ShootHarpoon 1", "wait 3.3");
		Assert.Equal(8, Step());
		Assert.NotNull(GameObject.Find("IcePiercerTutorial"));
		Shoot("ShootHarpoon", "IcePiercerTutorial", 1);
		Follow("IcePiercerTutorial", 3);
		Play.Input("press ShootHarpoon", "wait 2");
		Assert.Equal(9, Step());
		// Passes when at least one weak point has taken damage.
		Assert.Contains(GameObject.Find("IcePiercerTutorial").GetComponentsInChildren<WeakPoint>(), w => w.health < w.maxHealth);
		Shoot("ShootHarpoon", "WeakPoint2", 2.7f);
		Follow("WeakPoint2", 1.5f);
		Play.Input("press ShootHarpoon", "wait 4");
		Assert.Equal(10, Step());
		Assert.Equal("A chest! Fly into it; the key from the fish opens it.", Line());
		// Objects created at runtime carry the "(Clone)" suffix in their names.
		FlyTo("TutorialChest(Clone)");
		Play.Input("wait 3");
		Assert.True(GameObject.Find("TutorialChest(Clone)").GetComponent<TreasureChestOpen>().isOpen);
		Assert.Equal(11, Step());
		// The rune in the first inventory slot goes into RuneSlot1, which the next line reads as
		// rune[0].
		Play.Input("press Inventory", "wait 1", "click InventorySlots/0", "click RuneSlot1", "wait 1", "press Inventory", "wait 3");
		Assert.Equal("DamageRune1(Clone)", GameObject.Find("Player").GetComponent<SpearManager>().rune[0].name);
		Assert.Equal(12, Step());
		Play.Input("press q", "wait 3");
		Assert.Equal(13, Step());
		Assert.Equal(12, progress.value);
		Assert.Equal("Well done. Off to the map with you!", Line());
		Play.Input("wait 6");
		Assert.Equal("Map", Application.loadedLevelName);
	}

	[Fact]
	public void TutorialWaitsForTheLightBoostRepeatsOnRAndStartOrSkipLeaveForMap() {
		Random.seed = 1;
		Play.Fresh("Tutorial");
		Play.Input("wait 13", "axis Vertical 1", "wait 2.5", "axis Vertical 0");
		Shoot("Shoot", "CrystalPiranha", 3);
		Play.Input("wait 3");
		Assert.Equal(4, Step());
		Play.Input("axis Vertical 1", "hold Boost 0.4", "wait 1.5", "axis Vertical 0", "wait 3");
		// A light hold at step 4 leaves the step unchanged.
		Assert.Equal(4, Step());
		// The text is cleared so that the next check proves R wrote the instruction again.
		GameObject.Find("Dialog").transform.Find("SpeechBubble/TextBox").GetComponent<Text>().text = "";
		Play.Input("press r", "wait 0.1");
		// the instruction is shown again, the step stays
		Assert.Equal(4, Step());
		Assert.Equal("Tap Space to boost.", Line());
		// StartButton leaves for Map even in the middle of the tutorial.
		Play.Input("press StartButton", "wait 2");
		Assert.Equal("Map", Application.loadedLevelName);

		// A second Fresh in the same test checks the skip path from a new start.
		Play.Fresh("Tutorial");
		Play.Input("wait 8", "click SkipButton", "wait 2");
		Assert.Equal("Map", Application.loadedLevelName);
	}

	[Fact]
	public void MapBanterShowsEachLineForItsTimeOnItsSpeakerUntilTheLast() {
		Random.seed = 4;
		Play.Fresh("Map");
		DialogController dialog = GameObject.Find("Dialog").GetComponent<DialogController>();
		Transform bubble = dialog.transform.Find("SpeechBubble");
		// Together with the next check, this places the banter's start between 1.9 and 2.4
		// seconds.
		Play.Input("wait 1.9");
		Assert.False(dialog.isRunning);
		Play.Input("wait 0.5");
		Assert.True(dialog.isRunning);
		Assert.Equal("Another season, another pile of bounties. Mine, mostly.", Line());
		Assert.Equal(GameObject.Find("Xezemoth").transform.position, bubble.position);
		// Four seconds covers the first line's 3 seconds plus the 0.5-second pause.
		Play.Input("wait 4");
		Assert.Equal("We'll see about that.", Line());
		Assert.Equal(GameObject.Find("Old Man").transform.position, bubble.position);
		Play.Input("wait 3");
		Assert.False(dialog.isRunning);
		Assert.False(bubble.gameObject.activeSelf);
	}

	[Fact]
	public void OldMansStoryAdvancesOnePartPerVisitKeptInDialogDataAndStartsOverAfterTheLast() {
		// This first Fresh only makes the save folder that every visit reuses.
		Play.Fresh();
		string save = Application.persistentDataPath;
		List<string> lines = new List<string>();
		List<int> keys = new List<int>();
		for (int visit = 0; visit < 4; visit++) {
			Play.Fresh();
			// Putting the old folder back after Fresh keeps dialogData.dat across visits, as
			// across game restarts.
			Application.persistentDataPath = save;
			Engine.LoadScene("Map");
			Play.Input("wait 0.1");
			GameObject.Find("Dialog").GetComponent<DialogController>().TheStoryOfTheOldMan();
			lines.Add(Line());
			using (FileStream file = File.OpenRead(Path.Combine(save, "dialogData.dat")))
				keys.Add(((Global.DialogData)new BinaryFormatter().Deserialize(file)).OldManKey);
		}
		string first = "I was hunting these waters before any of you were born.";
		Assert.Equal(new[] { first, "I lost my first ship to a Leviathan. I never forgot it.", "One last big catch, then I'll rest.", first }, lines);
		// The stored key names the next part: it goes 1, 2 and then wraps to 0 after the third
		// part.
		Assert.Equal(new[] { 1, 2, 0, 1 }, keys);
	}

	static DialogTreeTextGroup Tree(string name) {
		XmlDocument xml = new XmlDocument();
		xml.LoadXml(((TextAsset)Resources.Load("Dialogs/" + name)).text);
		return new DialogTreeTextGroup(xml);
	}

	[Fact]
	public void DialogTreeRunsItsGroupsAndATagSelectorWithoutATagKeepsItsTagInTheSave() {
		Play.Fresh();
		Global.Init();
		Assert.Equal(new List<string> { "Another season, another pile of bounties. Mine, mostly.|Xezemoth|3", "[PAUSE]|0.5", "We'll see about that.|Old Man|3" },
			Tree("StartingInteractions").run("0"));
		Random.seed = 2;
		// The sorted comparison checks the content whatever the order, and shuffled[0] pins the
		// order that seed 2 gives.
		List<string> shuffled = Tree("StartingInteractions").run("6");
		Assert.Equal(new[] { "Good hunting, everyone.|Emerald Jones|3", "Luck is for those without skill.|Xezemoth|3", "Save some bounties for the rest of us.|Rade Lawson|3" },
			shuffled.OrderBy(s => s));
		Assert.Equal("Luck is for those without skill.|Xezemoth|3", shuffled[0]);
		List<string> grumble = Tree("RandomInteractions").run("4");
		Assert.Single(grumble);
		Assert.Matches("^Back in my day .*\\|Old Man\\|3$", grumble[0]);

		DialogTreeTextGroup story = Tree("TheStoryOfTheOldMan");
		Assert.Equal("I was hunting these waters before any of you were born.|Old Man|3", story.run()[0]);
		// After run() with no id, the save holds the tag as the string "0".
		Assert.Equal("0", Global.saveData.data["TheStoryOfTheOldMan"]);
		// An int 2 in the save selects the third part on the next run.
		Global.saveData.data["TheStoryOfTheOldMan"] = 2;
		Assert.Equal(new List<string> { "One last big catch, then I'll rest.|Old Man|3", "[PAUSE]|0.5", "You say that every year.|Rade Lawson|3" },
			Tree("TheStoryOfTheOldMan").run());
		// An id with no matching group returns null.
		Assert.Null(Tree("TheStoryOfTheOldMan").run("3"));
	}

	[Fact]
	public void DialogDurationsReadTheSameOnAMachineWithCommaDecimals() {
		Play.Fresh();
		Global.Init();
		CultureInfo culture = CultureInfo.CurrentCulture;
		// The de-DE culture writes decimals with a comma.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try {
			// The expected string is built with the current culture, so the tree must read the
			// dotted XML value and format it in that culture.
			Assert.Equal("[PAUSE]|" + 0.5f, Tree("StartingInteractions").run("0")[1]);
			XmlDocument xml = new XmlDocument();
			xml.LoadXml("<?xml version=\"1.0\"?><dialog name=\"Test\"><text_group type=\"sequencer\"><text actor=\"Old Man\" dur=\"2.5\">Hm.</text></text_group></dialog>");
			Assert.Equal("Hm.|Old Man|" + 2.5f, new DialogTreeTextGroup(xml).run()[0]);
		} finally {
			// The culture is restored so that later tests, which run one at a time, see the usual
			// formatting.
			CultureInfo.CurrentCulture = culture;
		}
	}
}
