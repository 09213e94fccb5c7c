// Stand-in for UnityEngine.LayerMask (Unity engine): layer bit masks and the layer name table.
using System.Collections.Generic;

namespace UnityEngine {
	public struct LayerMask {
		// Unity's built-in layers; a new name takes the next free user layer (8..31).
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null };
		static readonly List<string> layers = new List<string>(names);

		int mask;

		public int value { get { return mask; } set { mask = value; } }

		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int i) { LayerMask m = new LayerMask(); m.mask = i; return m; }

		public static int NameToLayer(string layerName) {
			if (string.IsNullOrEmpty(layerName)) return -1;
			int i = layers.IndexOf(layerName);
			if (i >= 0) return i;
			if (layers.Count > 31) return -1;
			layers.Add(layerName);
			return layers.Count - 1;
		}

		public static int GetMask(params string[] layerNames) {
			int m = 0;
			foreach (string n in layerNames) {
				int i = NameToLayer(n);
				if (i >= 0) m |= 1 << i;
			}
			return m;
		}
	}
}
