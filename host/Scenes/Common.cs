using UnityEngine;
using UnityEngine.UI;

// The small builders several scenes share.
static class Common {

	// A GameObject under parent (null: a root object); ui gives it a RectTransform.
	public static GameObject Make(string name, Transform parent, bool ui = true) {
		GameObject go = new GameObject(name);
		if (ui)
			go.AddComponent<RectTransform>();
		if (parent != null)
			go.transform.SetParent(parent, false);
		return go;
	}

	// A scene object under parent (null: a root object) at a local position.
	public static GameObject At(string name, Transform parent, float x = 0, float y = 0) {
		GameObject go = Make(name, parent, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	// A part of a prefab: an asset child of parent at a local position.
	public static GameObject Part(string name, GameObject parent, float x, float y) {
		GameObject go = Engine.NewPrefab(name);
		go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	// The root every scene's UI hangs under.
	public static Transform Canvas(string name = "Canvas") {
		GameObject go = Make(name, null);
		go.AddComponent<Canvas>();
		return go.transform;
	}

	public static GameObject MainCamera() {
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		go.AddComponent<Camera>();
		go.AddComponent<GammaCorrectionEffect>();
		return go;
	}

	public static Text Text(string name, Transform parent, string text) {
		Text t = Make(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	// A Button with an Image and a child "Text" showing label; a click calls target's method (with arg, if given), wired as
	// the inspector does, so copies made by Instantiate call their own copies.
	public static Button Button(string name, Transform parent, string label, Object target = null, string method = null, object arg = null) {
		GameObject go = Make(name, parent);
		go.AddComponent<Image>();
		Button b = go.AddComponent<Button>();
		Text("Text", go.transform, label);
		if (target != null && arg == null)
			b.onClick.AddPersistentListener(target, method);
		else if (target != null)
			b.onClick.AddPersistentListener(target, method, arg);
		return b;
	}

	// A Button whose click is GUIButton.OnPress(the button) with its ButtonName.
	public static GUIButton GUIButton(string name, Transform parent, ButtonName buttonName, string label) {
		Button b = Button(name, parent, label);
		GUIButton g = b.gameObject.AddComponent<GUIButton>();
		g.buttonName = buttonName;
		b.onClick.AddPersistentListener(g, "OnPress", b.gameObject);
		return g;
	}

	// The bay doors: "Loader" with its Animator, Block, Fade and, to fade in, Left and Right. Nothing moves the Animator's state
	// here, so it is the state the doors stand in after opening, which BeginAnim reads to close them.
	public static Loader Loader(Transform parent, bool shouldFadeIn = false, bool isBiomeLevel = false) {
		GameObject go = Make("Loader", parent);
		go.AddComponent<Animator>().Play("Base Layer.DoorOpen");
		Make("Block", go.transform);
		Make("Fade", go.transform).AddComponent<Image>();
		if (shouldFadeIn) {
			Make("Left", go.transform).AddComponent<Image>();
			Make("Right", go.transform).AddComponent<Image>();
		}
		Loader loader = go.AddComponent<Loader>();
		loader.shouldFadeIn = shouldFadeIn;
		loader.isBiomeLevel = isBiomeLevel;
		return loader;
	}

	// The pause menu (Escape in Inventory): "QuitGame" with Close and Quit.
	public static GameObject QuitGame(Transform parent) {
		GameObject go = Make("QuitGame", parent);
		GUIButton("CloseButton", go.transform, ButtonName.PauseMenu_Close, "Close");
		GUIButton("QuitButton", go.transform, ButtonName.PauseMenu_Quit, "Quit");
		return go;
	}
}
