/*
 * Drives the game from its first scene and checks the boot sequence. After one second, global
 * state is set up for level 1 with four contestants. Five seconds later, Story is loaded and a
 * save file has been written.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class BootTests {
	[Fact]
	public void SplashWritesAFreshSaveAndMovesOnToStory() {
		Play.Fresh(Game.FirstScene);
		Play.Input("wait 1");
		Assert.True(Global.isInit);
		Assert.Equal(1, Global.currentLevel);
		Assert.Equal(BiomeType.Tropical, Global.currentLevelData.biomeType);
		Assert.Equal(new[] { "Xezemoth", "Emerald Jones", "Rade Lawson", "Old Man" }, Contestant.list.ConvertAll(c => c.name));
		Assert.Equal(Game.FirstScene, Application.loadedLevelName);

		Play.Input("wait 5");
		Assert.Equal("Story", Application.loadedLevelName);
		Global.GameData data;
		// The save is read back with BinaryFormatter. It must hold a new player's values: 100
		// health, no credits, keys or bounty.
		using (FileStream file = File.OpenRead(Path.Combine(Application.persistentDataPath, "playerInfo1.dat")))
			data = (Global.GameData)new BinaryFormatter().Deserialize(file);
		Assert.Equal(100f, data.playerHealth);
		Assert.Equal(0f, data.playerCredits);
		Assert.Equal(0, data.playerKeys);
		Assert.Equal(0f, data.playerBounty);
		Assert.Null(data.itemParentNames[0]);
	}
}
