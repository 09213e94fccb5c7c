/*
 * Main points the save folder at ./save, registers the game, loads the first scene and steps the
 * splash in fixed 1/60 s frames for up to 10 s or until the scene changes. It then hands each
 * trimmed line of standard input to Run. Run parses the command, drives Input, pointer events or
 * Look, and steps one frame for presses and pointer commands. Reading stops at end of input, on
 * quit, or once the application asks to quit. Target resolves object names for the pointer
 * commands, with Named walking the active hierarchy.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The start: loads the splash scene, runs frames and turns lines of standard input into player input.
public static class Program {
	public const float FrameTime = 1f / 60f;
	/// <summary>
	/// The object that last got pointer-enter; the next hover sends it pointer-exit before entering
	/// the new one.
	/// </summary>
	static GameObject hovered;

	public static int Main(string[] args) {
		Application.persistentDataPath = Path.GetFullPath("save");
		Directory.CreateDirectory(Application.persistentDataPath);
		Console.WriteLine("save folder: " + Application.persistentDataPath);
		Engine.sceneLoaded += name => Console.WriteLine("[scene] " + name);
		Game.Register();
		Engine.LoadScene(Game.FirstScene);
		// the splash needs no input: play it until it moves on
		for (float t = 0; t < 10f && Application.loadedLevelName == Game.FirstScene && !Application.quitRequested; t += FrameTime)
			Engine.Step(FrameTime);
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null) {
			if (!Run(line.Trim()))
				break;
		}
		return 0;
	}

	// Runs one command; false ends the program.
	public static bool Run(string line) {
		// With a null separator the split is on whitespace into at most 3 pieces: "hold Left Shift
		// 0.5" gives hold, Left and "Shift 0.5", while "mouse 100 200" fills words[1] and
		// words[2].
		string[] words = line.Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
			return true;
		string arg = words.Length > 1 ? line.Substring(line.IndexOf(' ') + 1).Trim() : "";
		switch (words[0]) {
		case "wait":
			Wait(Number(words[1]));
			break;
		case "press":
			foreach (string key in arg.Split('+'))
				Input.Press(key);
			Engine.Step(FrameTime);
			break;
		case "hold":
			// The key name is everything before the last space, so "hold Left Shift 0.5" holds
			// "Left Shift" for 30 frames and then releases it.
			string held = arg.Substring(0, arg.LastIndexOf(' '));
			Input.Hold(held, true);
			Wait(Number(arg.Substring(arg.LastIndexOf(' ') + 1)));
			Input.Hold(held, false);
			break;
		case "axis":
			// No frame is stepped, so the axis value stays set for the frames that later commands
			// run.
			Input.SetAxis(arg.Substring(0, arg.LastIndexOf(' ')), Number(arg.Substring(arg.LastIndexOf(' ') + 1)));
			break;
		case "mouse":
			Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
			break;
		case "click":
			GameObject target = Target(arg);
			if (target != null)
				ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
			Engine.Step(FrameTime);
			break;
		case "hover":
			GameObject over = Target(arg);
			if (hovered != null)
				ExecuteEvents.Execute(hovered, new PointerEventData(EventSystem.current), ExecuteEvents.pointerExitHandler);
			hovered = over;
			if (over != null)
				ExecuteEvents.Execute(over, new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
			Engine.Step(FrameTime);
			break;
		case "slide":
			GameObject handle = Target(arg.Substring(0, arg.LastIndexOf(' ')));
			if (handle != null)
				handle.GetComponent<Slider>().value = Number(arg.Substring(arg.LastIndexOf(' ') + 1));
			Engine.Step(FrameTime);
			break;
		case "look":
			Console.Write(Look());
			break;
		case "quit":
			return false;
		default:
			Console.WriteLine("unknown command: " + words[0]);
			break;
		}
		// A frame stepped by this command may have asked the application to quit, which also ends
		// the read loop.
		return !Application.quitRequested;
	}

	public static void Wait(float seconds) {
		// The 0.0001 slack absorbs the drift from adding 1/60 repeatedly, so "wait 0.5" runs 30
		// frames rather than 31.
		for (float t = 0; t < seconds - 0.0001f && !Application.quitRequested; t += FrameTime)
			Engine.Step(FrameTime);
	}

	// What the screen shows as text: the active UI Texts and Sliders with their object names.
	public static string Look() {
		var sb = new System.Text.StringBuilder("[look] " + Application.loadedLevelName + "\n");
		foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
			if (text.enabled && !string.IsNullOrEmpty(text.text))
				sb.Append("  " + text.gameObject.name + ": " + text.text.Replace("\n", " / ") + "\n");
		foreach (Slider slider in UnityEngine.Object.FindObjectsOfType<Slider>())
			sb.Append("  " + slider.gameObject.name + " [slider]: " + slider.value.ToString("0.##", CultureInfo.InvariantCulture) + "/" + slider.maxValue.ToString("0.##", CultureInfo.InvariantCulture) + "\n");
		return sb.ToString();
	}

	// The object a pointer command reaches: NAME, or NAME#N for the Nth active object of that name in hierarchy order
	// (a list's entries from the top); nothing while an active Block (the bay doors', the rebind's) covers the screen.
	static GameObject Target(string name) {
		GameObject go;
		int hash = name.LastIndexOf('#'), n;
		// hash > 0 keeps a name that starts with '#' whole. N counts from 1, and 0 or past the end
		// gives null.
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n)) {
			List<GameObject> found = new List<GameObject>();
			foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
				if (t.parent == null)
					Named(t, name.Substring(0, hash), found);
			go = n >= 1 && n <= found.Count ? found[n - 1] : null;
		} else
			go = GameObject.Find(name);
		if (go == null) {
			Console.WriteLine("no active object named " + name);
			return null;
		}
		// Any active Block anywhere refuses every target, not only the ones it overlaps.
		GameObject block = GameObject.Find("Block");
		if (block != null) {
			Console.WriteLine(name + " lies under " + block.transform.parent.name + "/Block");
			return null;
		}
		return go;
	}

	static void Named(Transform t, string name, List<GameObject> found) {
		if (t.name == name)
			found.Add(t.gameObject);
		// Only activeSelf children are visited, depth-first, so a hidden subtree hides all its
		// descendants and the order follows the hierarchy.
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).gameObject.activeSelf)
				Named(t.GetChild(i), name, found);
	}

	static float Number(string s) {
		// The invariant culture makes "0.5" parse the same under any locale, and malformed text
		// throws.
		return float.Parse(s, CultureInfo.InvariantCulture);
	}
}
