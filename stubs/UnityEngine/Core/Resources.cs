// Stand-in for UnityEngine.Resources (Unity engine): what the host registered per path; unregistered art comes back as a blank placeholder.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Resources {
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		// Stand-in only: the asset becomes an asset (no messages, not found, survives scene loads).
		public static void Register(string path, Object asset) {
			GameObject go = asset as GameObject ?? (asset is Component ? ((Component)asset).gameObject : null);
			if (go != null) Engine.MakeAsset(go);
			assets[path] = asset;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type systemTypeInstance) {
			Object asset;
			if (assets.TryGetValue(path, out asset)) {
				if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
				if (asset is GameObject && typeof(Component).IsAssignableFrom(systemTypeInstance)) return ((GameObject)asset).GetComponent(systemTypeInstance);
			}
			// A registered asset that neither is nor holds the requested type also reaches this
			// point, so it yields a placeholder of that type, where Unity returns null.
			Type type = systemTypeInstance;
			if (type == typeof(Object) || type.IsAbstract || typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || typeof(TextAsset).IsAssignableFrom(type)) return null;
			string key = path + "|" + type.FullName;
			if (!placeholders.TryGetValue(key, out asset)) {
				asset = (Object)Activator.CreateInstance(type, true);
				asset.name = path.Substring(path.LastIndexOf('/') + 1);
				placeholders[key] = asset;
			}
			return asset;
		}
	}
}
