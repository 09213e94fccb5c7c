// Stand-in for UnityEngine.Input (Unity engine): key, button, axis and mouse state that the host or a test sets (Press, Hold, SetAxis).
using System.Collections.Generic;

namespace UnityEngine {
	public static class Input {
		static readonly HashSet<string> held = new HashSet<string>();
		static readonly HashSet<string> down = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Vector3 mousePosition { get; set; }

		// Stand-in only: down for the next Step, held during it.
		public static void Press(string name) { down.Add(Key(name)); }

		// Stand-in only: held until released; like a real key it is also down for the next Step when it starts being held.
		public static void Hold(string name, bool held) {
			if (!held) Input.held.Remove(Key(name));
			else if (Input.held.Add(Key(name))) down.Add(Key(name));
		}

		// Stand-in only.
		public static void SetAxis(string name, float value) { axes[Key(name)] = value; }

		public static bool GetKey(KeyCode key) { return GetKey(key.ToString()); }
		public static bool GetKey(string name) { return held.Contains(Key(name)) || down.Contains(Key(name)); }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(key.ToString()); }
		public static bool GetKeyDown(string name) { return down.Contains(Key(name)); }
		public static bool GetButton(string buttonName) { return GetKey(buttonName); }
		public static bool GetButtonDown(string buttonName) { return GetKeyDown(buttonName); }
		public static bool GetMouseButton(int button) { return GetKey("mouse" + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown("mouse" + button); }

		public static float GetAxis(string axisName) {
			float value;
			return axes.TryGetValue(Key(axisName), out value) ? value : 0f;
		}

		// One spelling for KeyCode names and Unity's key strings: "LeftShift" = "left shift", "Alpha1" = "1", "UpArrow" = "up".
		static string Key(string name) {
			string k = name.ToLowerInvariant().Replace(" ", "");
			if (k.Length == 6 && k.StartsWith("alpha") && char.IsDigit(k[5])) return k.Substring(5);
			if (k.Length > 5 && k.EndsWith("arrow")) return k.Substring(0, k.Length - 5);
			return k;
		}

		internal static void EndFrame() { down.Clear(); }

		internal static void Reset() {
			held.Clear();
			down.Clear();
			axes.Clear();
			mousePosition = Vector3.zero;
		}
	}
}
