using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Starts each test as the game starts: the host's scenes and prefabs, a fresh engine, an empty save folder, uninitialised Global.
public static class Play {
	public static void Fresh(string scene = null) {
		Game.Register();
		Engine.Reset();
		Application.persistentDataPath = Directory.CreateTempSubdirectory("spacefish").FullName;
		if (Global.isInit)
			Contestant.Clear();
		Global.isInit = false;
		Global.instance = null;
		Global.currentLevel = 1;
		Global.customInput = null;
		ControllerCursor.usingController = false;
		if (scene != null)
			Engine.LoadScene(scene);
	}

	public static void Input(params string[] lines) {
		foreach (string line in lines)
			Program.Run(line);
	}
}
