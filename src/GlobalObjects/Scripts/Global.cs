/*
 * Holds the game's process-wide state in static fields plus one Global instance, and persists it
 * with BinaryFormatter to files under Application.persistentDataPath. Those files are the numbered
 * game saves, the options, the player stats and the dialog progress. Init or Reset must run first,
 * because they create instance and the data objects that wrappers such as SaveOptions, LoadStats
 * and BeginLevel call into. Saving reads scene objects found by name (GameCanvas, MapCanvas,
 * Player) and flattens the inventory into parallel 100-slot arrays. Loading rebuilds positions
 * from those arrays and passes each slot to Inventory.PopulateInventory. Every load installs
 * SaveFileBinder, which limits the types a file can turn into.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.IO;
using System.Text;
using UnityEngine.UI;

public class Global {

	/// <summary>
	/// Guards Init so that repeated calls keep the existing state; Reset sets it as well.
	/// </summary>
	public static bool isInit;
	public static int curFileNum = 1;
	public static bool isDemo = true;
	public static bool hasSaveFile = true;
	public static LevelData currentLevelData;
	public static int currentLevel = 1;
	public static SaveData saveData;
	public static PlayerData playerData;
	public static OptionsData optionsData;
	public static PlayerStatsData playerStatsData;
	public static DialogData dialogData;
	public static System.Collections.Generic.Queue<LevelData> bountyQueue;
	public static System.Collections.Generic.Queue<LevelData> conqueredBountyQueue;

	/// <summary>
	/// Maps an action name to its key; LoadGameOptions rebuilds it empty, and SaveGameOptions needs
	/// it non-null.
	/// </summary>
	public static Dictionary<string, KeyCode> customInput;

	public static Global instance;
	/// <summary>
	/// Scratch inventory snapshot indexed by item slot; SaveGame refills these at 100 entries and
	/// LoadGame replaces them from the file.
	/// </summary>
	public ShipRuneType[] shipTypes;
	public SpearRuneType[] spearTypes;
	public ConsumableType[] consumableTypes;
	public string[] itemParentNames;
	public Vector3[] itemSaveLocations;

	/// <summary>
	/// Set by SaveGame when neither canvas exists; SaveGame never clears it, so a later call also
	/// takes the wipe path unless it is cleared elsewhere first.
	/// </summary>
	public static bool whipeSave;

	public static void Init() {

		// A repeat call returns here, keeping saves, queues and contestants already built.
		if (isInit) {
			return;
		}

		if (instance == null) {
			instance = new Global();
		}

		Application.targetFrameRate = 60;
		Debug.Log("Global initialized.");
		isInit = true;
		currentLevel = 1;
		currentLevelData = new LevelData(1, BiomeType.Tropical);
		saveData = new SaveData();
		playerData = new PlayerData(-1, -1, -1);
		optionsData = new OptionsData();
		dialogData = new DialogData();
		playerStatsData = new PlayerStatsData();

		bountyQueue = new Queue<LevelData>();
		conqueredBountyQueue = new Queue<LevelData>();
		// These locals go out of scope at once, so anything that lasts comes from the Contestant
		// constructor.
		Contestant oldMan = new Contestant("Old Man", Color.blue, 0.01f);
		Contestant rade = new Contestant("Rade Lawson", Color.red, 0.02f);
		Contestant emeraldJones = new Contestant("Emerald Jones", Color.green, 0.03f);
		Contestant Xezemoth = new Contestant("Xezemoth", Color.white, 0.04f);


	}

	public static void Reset() {
		// Unlike Init this has no guard: it rebuilds everything, including a fresh instance, and
		// creates the same four contestants again after Contestant.Clear.
		instance = new Global();
		Debug.Log("reset");
		isInit = true;
		currentLevel = 1;
		currentLevelData = new LevelData(1, BiomeType.Tropical);
		saveData = new SaveData();
		playerData = new PlayerData(-1, -1, -1);
		optionsData = new OptionsData();
		dialogData = new DialogData();
		playerStatsData = new PlayerStatsData();
		bountyQueue = new Queue<LevelData>();
		conqueredBountyQueue = new Queue<LevelData>();
		Contestant.Clear();
		Contestant oldMan = new Contestant("Old Man", Color.blue, 0.01f);
		Contestant rade = new Contestant("Rade Lawson", Color.red, 0.02f);
		Contestant emeraldJones = new Contestant("Emerald Jones", Color.green, 0.03f);
		Contestant Xezemoth = new Contestant("Xezemoth", Color.white, 0.04f);

	}

	public static void BeginLevel() {
		// Needs a scene object named Loader and a non-null instance; the save in slot 1 is applied
		// before the animation starts.
		Loader loader = GameObject.Find("Loader").GetComponent<Loader>();
		instance.LoadGame(1);
		loader.BeginAnim("");
	}

	public static void LoadLevel(string name) {

		Loader loader = GameObject.Find("Loader").GetComponent<Loader>();
		// Loader is looked up first and must exist even when instance is null and nothing else
		// happens.
		if (instance != null) {
			loader.BeginAnim(name);
		}
	}

	public void SaveGame(int fileNum = 1) {
		Debug.Log("Saving");
		List<GameObject> items = null;

		PlayerController player = null;

		if (GameObject.Find("GameCanvas") != null) {
			items = GameObject.Find("GameCanvas").GetComponent<Inventory>().savedItems;
		} else if (GameObject.Find("MapCanvas")) {
			items = GameObject.Find("MapCanvas").GetComponent<Inventory>().savedItems;
		}
		else {
			whipeSave = true;
		}

		BinaryFormatter bf = new BinaryFormatter();
		// File.Create runs before any data is gathered and truncates an existing slot file, e.g.
		// playerInfo1.dat for slot 1.
		FileStream file = File.Create(Application.persistentDataPath + "/playerInfo" + fileNum + ".dat");
		GameData data = new GameData();

		// purge empty spaces in list
		if (!whipeSave) {
			// Walks backwards so that RemoveAt only shifts entries already checked.
			for (int i = items.Count - 1; i >= 0; i--) {
				if (items[i] == null) {
					items.RemoveAt(i);
				}
			}
		}
		// empty for new save load
		else {
			data.playerHealth = 100;
			data.playerBounty = 0;
			data.playerCredits = 0;
			data.playerKeys = 0;
		}

		// Fresh 100-slot arrays on each save; slot i holds item i, and only the array matching the
		// item's tag gets a value, so the others keep their enum default at that index.
		shipTypes = new ShipRuneType[100];
		spearTypes = new SpearRuneType[100];
		consumableTypes = new ConsumableType[100];
		itemParentNames = new string[100];
		itemSaveLocations = new Vector3[100];

		// get player
		if (GameObject.Find("Player") != null) {
			player = GameObject.Find("Player").GetComponent<PlayerController>();
		}


		if (!whipeSave) {
			// Every item records its position and parent name whatever its tag, so
			// transform.parent must be non-null.
			for (int i = 0; i < items.Count; i++) {

				// save spear rune types
				if (items[i].HasTag("WeaponRune")) {
					spearTypes[i] = items[i].GetComponent<BaseRune>().spearRuneType;
				}
				// save ship rune types
				else if (items[i].HasTag("BoatRune")) {
					shipTypes[i] = items[i].GetComponent<BaseShipRune>().shipRuneType;
				}


				// save all consumables
				else if (items[i].HasTag("Consumables")) {
					consumableTypes[i] = items[i].GetComponent<BaseConsumable>().consumableType;
				}

				// save positions
				itemSaveLocations[i] = items[i].transform.localPosition;
				// save parents
				itemParentNames[i] = items[i].transform.parent.name;
			}
		}

		// only save shop info, don't update player stuff or inventory
		if (GameObject.Find("MapCanvas") != null && player != null) {
			data.playerCredits = GameObject.Find("MapCanvas").GetComponent<Inventory>().playerCredits;
			data.shipTypes = shipTypes;
			data.spearTypes = spearTypes;
			data.consumableTypes = consumableTypes;
			data.itemParentNames = itemParentNames;
			data.playerHealth = player.health;
			data.playerKeys = player.keys;
			// Each Vector3 is stored as three float arrays, which LoadGame recombines.
			for (int i = 0; i < itemSaveLocations.Length; i++) {
				data.itemSaveLocationX[i] = itemSaveLocations[i].x;
				data.itemSaveLocationY[i] = itemSaveLocations[i].y;
				data.itemSaveLocationZ[i] = itemSaveLocations[i].z;
			}
		}
		// save everything
		else if (player != null && player.health > 0 && !whipeSave) {
			data.playerCredits = player.credits;
			data.playerKeys = player.keys;
			data.playerHealth = player.health;
			data.playerBounty = player.bounty;
			data.shipTypes = shipTypes;
			data.spearTypes = spearTypes;
			data.consumableTypes = consumableTypes;
			data.itemParentNames = itemParentNames;
			for (int i = 0; i < itemSaveLocations.Length; i++) {
				data.itemSaveLocationX[i] = itemSaveLocations[i].x;
				data.itemSaveLocationY[i] = itemSaveLocations[i].y;
				data.itemSaveLocationZ[i] = itemSaveLocations[i].z;
			}
		}
		// player is dead
		else if (player != null && player.health <= 0) {
			data.playerCredits = 0;
			data.playerHealth = 100;
			data.playerBounty = 0;
			data.shipTypes = new ShipRuneType[100];
			data.spearTypes = new SpearRuneType[100];
			data.consumableTypes = new ConsumableType[100];
			data.itemParentNames = new string[100];
			data.itemSaveLocationX = new float[100];
			data.itemSaveLocationY = new float[100];
			data.itemSaveLocationZ = new float[100];
		}



		// With no Player found, data holds its defaults or the wipe values set earlier.
		bf.Serialize(file, data);
		file.Close();
	}

	public void LoadGame(int fileNum = 1) {
		Debug.Log("Loading");

		// Options are applied first, so sliders and resolution update even when this slot has no
		// save file.
		ApplySavedOptions();

		BinaryFormatter bf = new BinaryFormatter();
		bf.Binder = new SaveFileBinder();
		FileStream file;
		if (File.Exists(Application.persistentDataPath + "/playerInfo" + fileNum + ".dat")) {
			file = File.Open(Application.persistentDataPath + "/playerInfo" + fileNum + ".dat", FileMode.Open);
		} else {
			return;
		}

		GameData data = (GameData)bf.Deserialize(file);
		file.Close();
		// Needs a scene object named Player; the loaded values overwrite the controller's fields
		// directly.
		PlayerController player = GameObject.Find("Player").GetComponent<PlayerController>();
		player.credits = data.playerCredits;
		player.health = data.playerHealth;
		player.bounty = data.playerBounty;
		player.keys = data.playerKeys;

		shipTypes = data.shipTypes;
		spearTypes = data.spearTypes;
		consumableTypes = data.consumableTypes;
		itemParentNames = data.itemParentNames;


		itemSaveLocations = new Vector3[100];
		// Slot i of every parallel array describes the same item.
		for (int i = 0; i < 100; i++) {
			itemSaveLocations[i] = new Vector3(data.itemSaveLocationX[i], data.itemSaveLocationY[i], data.itemSaveLocationZ[i]);
		}

		Inventory inventory = null;
		// GameCanvas is preferred; without it, MapCanvas must exist.
		if (GameObject.Find("GameCanvas") == null) {
			inventory = GameObject.Find("MapCanvas").GetComponent<Inventory>();
		} else {
			inventory = GameObject.Find("GameCanvas").GetComponent<Inventory>();
		}

		// All 100 slots are passed, including ones never filled; PopulateInventory decides what an
		// empty slot means.
		for (int i = 0; i < 100; i++) {
			inventory.PopulateInventory(itemSaveLocations[i], shipTypes[i], spearTypes[i], consumableTypes[i], itemParentNames[i]);
		}
	}

	public static void DestroySaveFile(int fileNum) {
		File.Delete(Application.persistentDataPath + "/playerInfo" + fileNum + ".dat");
	}

	public static bool DoesSaveFileExist(int fileNum) {
		return File.Exists(Application.persistentDataPath + "/playerInfo" + fileNum + ".dat");
	}

	// only lets save files deserialize into the game's own types, enums, strings and primitives
	private sealed class SaveFileBinder : SerializationBinder {
		/// <summary>
		/// Resolves typeName with assemblyName, then strips array layers, nested ones included, so
		/// ShipRuneType[] is judged as an enum and float[] as a primitive. A name that does not
		/// resolve gives null and also throws, which aborts Deserialize.
		/// </summary>
		public override System.Type BindToType(string assemblyName, string typeName) {
			System.Type type = System.Type.GetType(typeName + ", " + assemblyName);
			System.Type element = type;
			while (element != null && element.IsArray) {
				element = element.GetElementType();
			}
			if (element != null && (element.IsPrimitive || element.IsEnum || element == typeof(string) || element.Assembly == typeof(Global).Assembly)) {
				return type;
			}
			throw new SerializationException("Unexpected type in save file: " + typeName);
		}
	}

	/// <summary>
	/// One save slot; every array is 100 long, and the arrays are parallel by inventory slot.
	/// </summary>
	[System.Serializable]
	public class GameData {

		public int playerKeys;
		public float playerHealth;
		public float playerCredits;
		public float playerBounty;
		public string[] itemParentNames = new string[100];
		public float[] itemSaveLocationX = new float[100];
		public float[] itemSaveLocationY = new float[100];
		public float[] itemSaveLocationZ = new float[100];
		public ShipRuneType[] shipTypes = new ShipRuneType[100];
		public SpearRuneType[] spearTypes = new SpearRuneType[100];
		public ConsumableType[] consumableTypes = new ConsumableType[100];
	}

	public static void SaveOptions() {
		instance.SaveGameOptions();
	}

	public void SaveGameOptions() {
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create(Application.persistentDataPath + "/playerOptions.dat");

		// input map parsing
		int i = 0;
		foreach (KeyValuePair<string, KeyCode> kvp in customInput) {
			optionsData.custInputKey[i] = kvp.Key;
			optionsData.custInputVal[i] = kvp.Value;
			i++;
		}

		bf.Serialize(file, optionsData);
		file.Close();
	}

	public static void LoadOptions() {
		instance.LoadGameOptions();
	}

	public void LoadGameOptions() {

		//initialize custom input map
		customInput = new Dictionary<string, KeyCode>();

		if (!File.Exists(Application.persistentDataPath + "/playerOptions.dat")) {
			return;
		}
		// if save exists
		else {
			// initi b/f
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveFileBinder();
			FileStream file = File.Open(Application.persistentDataPath + "/playerOptions.dat", FileMode.Open);
			optionsData = (OptionsData)bf.Deserialize(file);

			// input
			for (int i = 0; i < optionsData.custInputKey.Length; i++) {
				// Reading stops at the first null key; Dictionary.Add throws if a key repeats.
				if (optionsData.custInputKey[i] != null)
					customInput.Add(optionsData.custInputKey[i], optionsData.custInputVal[i]);
				else {
					break;
				}
			}
			file.Close();
		}

	}

	public static void ApplySavedOptions() {
		// Rereads the options file on every call, replacing optionsData when that file exists.
		LoadOptions();

		if (GameObject.Find("MusicSlider") != null) {
			GameObject.Find("MusicSlider").GetComponent<Slider>().value = optionsData.musicVol;
		}
		if (GameObject.Find("SfxSlider") != null) {
			GameObject.Find("SfxSlider").GetComponent<Slider>().value = optionsData.sfxVol;
		}
		if (GameObject.Find("BrightnessSlider") != null) {
			GameObject.Find("BrightnessSlider").GetComponent<Slider>().value = optionsData.brightness;
		}


		// Main Camera must exist; only its gamma component is optional.
		if (GameObject.Find("Main Camera").GetComponent<GammaCorrectionEffect>()) {
			GameObject.Find("Main Camera").GetComponent<GammaCorrectionEffect>().gamma = optionsData.brightness;
		}


		if (GameObject.Find("FullscreenToggle") != null && optionsData.isFullscreen == false) {
			optionsData.isFullscreen = true;
			GameObject.Find("FullscreenToggle").GetComponent<Toggle>().isOn = false;
		}
		// resolution holds width, height and the aspect pair, so the default {1920,1080,16,9}
		// shows as 1920x1080 (16:9).
		int x = optionsData.resolution[0];
		int y = optionsData.resolution[1];
		int widthRatio = optionsData.resolution[2];
		int heightRatio = optionsData.resolution[3];
		Screen.SetResolution(x, y, optionsData.isFullscreen);

		if (GameObject.Find("ResolutionButton") != null) {
			GameObject.Find("ResolutionButton").GetComponentInChildren<Text>().text = x + "x" + y + " (" + widthRatio + ":" + heightRatio + ")";
		}

		// update the input page
		OptionsController controller = GameObject.FindObjectOfType<OptionsController>();
		if (controller != null) {
			controller.InitInputDisplay();

		}
	}

	[System.Serializable]
	public class OptionsData {
		// settings
		public string language = "English";
		public float musicVol;
		public float sfxVol;

		public int[] resolution = { 1920, 1080, 16, 9 };
		public bool isFullscreen = true;
		public float brightness = 1f;

		/// <summary>
		/// BinaryFormatter writes fields whatever their access, so these internal arrays are saved
		/// with the rest.
		/// </summary>
		internal string[] custInputKey = new string[100];
		internal KeyCode[] custInputVal = new KeyCode[100];

	}

	// player stats data

	[System.Serializable]
	public class PlayerStatsData {
		/// <summary>
		/// Stats are reached by field name through reflection, so renaming a field changes the
		/// names SetStat and GetStat accept and the labels ToString prints.
		/// </summary>
		private float bestScore;
		private float avgScore;
		private int plays;
		private int wins;
		private int loses;

		private int mostEnemiesKilled;
		private int mostCreditsCollected;
		private int mostWeakPointsRipped;
		private int mostBossFatalities;
		private int mostItemsObtained;
		private int totalEnemiesKilled;
		private int totalCreditsCollected;
		private int totalWeakPointsRipped;
		private int totalBossFatalities;
		private int totalItemsObtained;

		/// <summary>
		/// Declared without override, so this runs only through a PlayerStatsData-typed reference;
		/// each private field becomes one line of its split name, a colon and its value.
		/// </summary>
		public string ToString() {
			StringBuilder sb = new StringBuilder();
			System.Reflection.FieldInfo[] infos = this.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			foreach (var info in infos) {
				sb.Append(TextUtils.SplitCamelCase(info.Name) + ": " + info.GetValue(this) + "\n");
			}
			return sb.ToString();
		}

		public void SetStat(string name, float data) {
			System.Reflection.FieldInfo[] infos = this.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			foreach (var info in infos) {
				if (info.Name == name) {
					// For int fields, ChangeType rounds the float to the nearest integer, with
					// ties going to even: SetStat("wins", 2.5f) stores 2 and 3.7f stores 4. An
					// unknown name changes nothing.
					info.SetValue(this, System.Convert.ChangeType(data, info.FieldType));
					return;
				}
			}
		}

		public float GetStat(string name) {
			System.Reflection.FieldInfo[] infos = this.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			foreach (var info in infos) {
				if (info.Name == name) {
					// The value goes through its text form, so int fields come back as floats; an
					// unknown name returns 0.
					return float.Parse(info.GetValue(this).ToString());
				}
			}

			return 0f;
		}
	}

	public static void SaveStats() {
		instance.SavePlayerStats();
	}

	public void SavePlayerStats() {
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create(Application.persistentDataPath + "/playerStats.dat");

		// File.Create replaces any earlier stats file; playerStatsData must already be set, as
		// Init and Reset do.
		bf.Serialize(file, playerStatsData);
		file.Close();
	}

	public static void LoadStats() {
		instance.LoadPlayerStats();
	}

	public void LoadPlayerStats() {

		// A missing file leaves the current playerStatsData in place.
		if (!File.Exists(Application.persistentDataPath + "/playerStats.dat")) {
			return;
		}
		// if save exists
		else {
			// initi b/f
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveFileBinder();
			FileStream file = File.Open(Application.persistentDataPath + "/playerStats.dat", FileMode.Open);
			playerStatsData = (PlayerStatsData)bf.Deserialize(file);

			file.Close();
		}
	}

	/// <summary>
	/// Holds the current old man dialog key, which is copied into DialogData.OldManKey on save and
	/// back from it on load.
	/// </summary>
	public int oldManCurrentKey;
	[System.Serializable]
	public class DialogData {
		public int OldManKey;
	}

	public void SaveDialogData() {

		// Only the existing-file path below clamps the key; a first save writes it unchanged.
		if (!File.Exists(Application.persistentDataPath + "/dialogData.dat")) {
			BinaryFormatter bf = new BinaryFormatter();
			FileStream file = File.Create(Application.persistentDataPath + "/dialogData.dat");

			// Reads Global.instance rather than this, so instance must be set.
			dialogData.OldManKey = Global.instance.oldManCurrentKey;

			bf.Serialize(file, dialogData);
			file.Close();
		} else {
			BinaryFormatter bf = new BinaryFormatter();
			FileStream file = File.Open(Application.persistentDataPath + "/dialogData.dat", FileMode.Open);

			dialogData.OldManKey = Global.instance.oldManCurrentKey;

			// Keys above the length wrap to 0, while a key equal to it is kept: with a length of
			// 5, a key of 6 becomes 0 and 5 stays.
			if (dialogData.OldManKey > DialogController.oldManDialogLength) {
				dialogData.OldManKey = 0;
			}

			bf.Serialize(file, dialogData);
			file.Close();
		}

	}

	public void LoadDialogData() {
		if (File.Exists(Application.persistentDataPath + "/dialogData.dat")) {
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveFileBinder();
			FileStream file = File.Open(Application.persistentDataPath + "/dialogData.dat", FileMode.Open);
			dialogData = (DialogData)bf.Deserialize(file);

			// Copies the stored key into the shared instance; with no file, the key is left as it
			// is.
			Global.instance.oldManCurrentKey = dialogData.OldManKey;

			file.Close();
		} else {
			return;
		}
	}

}
