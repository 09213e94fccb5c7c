// Stand-in for UnityEngine.Application (Unity engine): level loading, save folder, Quit and OpenURL (recorded and printed).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public static class Application {
		public static bool quitRequested;
		public static List<string> openedUrls = new List<string>();

		public static string loadedLevelName { get; internal set; } = "";
		public static string persistentDataPath { get; set; } = Path.GetTempPath();
		public static int targetFrameRate { get; set; } = -1;

		// Takes effect at the end of the frame.
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }

		public static void Quit() {
			quitRequested = true;
			Console.Out.WriteLine("Application.Quit");
		}

		public static void OpenURL(string url) {
			openedUrls.Add(url);
			Console.Out.WriteLine("OpenURL: " + url);
		}

		internal static void Reset() {
			quitRequested = false;
			openedUrls.Clear();
			loadedLevelName = "";
		}
	}
}
