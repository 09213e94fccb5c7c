/*
 * Builds and drives an options menu. Start fills the resolution and language drop-down panels from
 * fixed string arrays, loads the shared audio mixer once and applies saved options through Global.
 * The public handlers, wired to UI controls, change screen, audio and brightness settings in
 * Global.optionsData and save them. Key rebinding runs in two steps: BeginScanForInput arms a
 * scan, then LateUpdate polls every frame until a key press is mapped through CustomControls.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using System;
using System.Linq;
using System.Collections.Generic;

public class OptionsController : MonoBehaviour
{
	/// <summary>
	/// Static, so it is loaded only by the first instance whose Start finds it null, and later
	/// instances share it.
	/// </summary>
	static AudioMixer audioMixer;

	/// <summary>
	/// Set by BeginScanForInput and cleared by ScanForInput once a key is caught; while it is true,
	/// further scan requests are ignored.
	/// </summary>
	bool canScanForInput;
	GameObject scanningSubject;
	string scanningString;
	/// <summary>
	/// Child overlay named "Block", shown only while a key scan is running.
	/// </summary>
	GameObject block;

	string[] resolutions = new string[]
	{
		"960x540 (16:9)",
		"1024x768 (4:3)",
		"1280x720 (16:9)",
		"1280x768 (5:3)",
		"1280x800 (16:10)",
		"1280x1024 (5:4)",
		"1366x768 (~16:9)",
		"1600x900 (16:9)",
		"1920x1080 (16:9)"
	};

	string[] languages = new string[]
	{
		"English",
		"Japanese",
		"Chinese",
		"German",
		"Russian",
		"Spanish",
		"French",
		"Korean",
		"Italian",
		"Portuguese"
	};

	/// <summary>
	/// Maps the name of each rebind button GameObject to the input name passed to
	/// CustomControls.AddMapping. InitInputDisplay reads it in reverse to label the buttons from
	/// saved mappings.
	/// </summary>
	Dictionary<string, string> dict = new Dictionary<string, string>
	{
		{"GoUpButton", "Vertical-Positive"},
		{"GoDownButton", "Vertical-Negative"},
		{"GoLeftButton", "Horizontal-Negative"},
		{"GoRightButton", "Horizontal-Positive"},
		{"BoostButton", "Boost"},
		{"InventoryButton", "Inventory"},
		{"UseItemLButton", "LeftBumper"},
		{"UseItemRButton", "RightBumper"}
	};

	// Use this for initialization
	void Start ()
	{
		// Runs before ApplySavedOptions below, which reads the state it sets up.
		Global.Init(); // might have been unitialized if test launched from other level

		block = transform.Find("Block").gameObject;
		block.SetActive(false);

		InitDropDown("ResolutionsPanel", resolutions);
		InitDropDown("LanguagesPanel", languages);

		if(audioMixer == null)
		{
			audioMixer = (AudioMixer) Resources.Load("Audio/AudioMixer");
		}

		Global.ApplySavedOptions();
	}

	// keyboard input is scanned in LateUpdate to trancend framerate time issues
	void LateUpdate()
	{
		if(canScanForInput)
		{
			ScanForInput();
		}
	}

	/// <summary>
	/// Clones the panel's first child once per entry and stacks the clones downward by one row
	/// height each. The panel is then sized to fit every row, the template is removed and the panel
	/// starts hidden. With 9 resolutions and a 30-unit row, rows sit at offsets 0 to -240 and the
	/// panel is 270 tall.
	/// </summary>
	void InitDropDown(string name, string[] array)
	{
		if(name == "LanguagesPanel")
		{
			// Sorts the field array in place, so the languages appear alphabetically.
			Array.Sort(array);
		}

		var panel = GameObject.Find(name).GetComponent<RectTransform>();
		var template = panel.transform.GetChild(0).gameObject; // we use an element of the panel as a template.

		Vector2 panelSize;

		GameObject obj;
		float y = template.GetComponent<RectTransform>().sizeDelta.y;
		for(int i = 0; i < array.Length; i++)
		{
			obj = Instantiate(template, template.transform.position, Quaternion.identity) as GameObject;

			obj.transform.SetParent(panel);
			obj.transform.localScale = new Vector3(1,1,1);

			panelSize = template.GetComponent<RectTransform>().anchoredPosition;
			obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(panelSize.x, panelSize.y - i * y);

			obj.GetComponentInChildren<Text>().text = array[i];
		}

		panelSize = panel.sizeDelta;
		panel.sizeDelta = new Vector2(panelSize.x, array.Length * y);
		Destroy(panel.transform.GetChild(0).gameObject);
		panel.gameObject.SetActive(false);
	}

	// -------------------------------------------
	//	PUBLIC FUNCTIONS (called by script)
	// -------------------------------------------
	public void TogglePanel(GameObject obj)
	{
		obj.SetActive(!obj.activeSelf);
	}

	public void ToggleFullscreen()
	{
		Global.optionsData.isFullscreen = !Global.optionsData.isFullscreen;
		Screen.SetResolution(Screen.width, Screen.height, Global.optionsData.isFullscreen);

		Global.SaveOptions(); 
	}

	public void ClosePanels()
	{
		GameObject obj = GameObject.Find("ResolutionsPanel");
		if(obj != null)
		{
			obj.SetActive(false);
		}

		obj = GameObject.Find("LanguagesPanel");
		if(obj != null)
		{
			obj.SetActive(false);
		}
	}

	// this is hardcoded. But where the fuck to put this... :(
	public void SetResolution(GameObject obj)
	{
		string s = obj.GetComponentInChildren<Text>().text;
		// Splits a label such as "1366x768 (~16:9)" into 1366 (before 'x'), 768 (up to the first
		// space), "~16" trimmed to 16 (between '(' and ':') and 9 (between ':' and ')').
		int x = Int32.Parse( s.Substring(0, s.IndexOf("x")) );
		int y = Int32.Parse( s.Substring( s.IndexOf("x") + 1, s.IndexOf(" ") - s.IndexOf("x") - 1 ) );
		int widthRatio = Int32.Parse( s.Substring( s.IndexOf("(") + 1, s.IndexOf(":") - s.IndexOf("(") - 1 ).TrimStart('~') );
		int heightRatio = Int32.Parse( s.Substring( s.IndexOf(":") + 1, s.IndexOf(")") - s.IndexOf(":") - 1 ) );
		Screen.SetResolution(x, y, Global.optionsData.isFullscreen);
		GameObject.Find("ResolutionButton").GetComponentInChildren<Text>().text = s;
		GameObject.Find("ResolutionsPanel").SetActive(false);

		// Stored as width, height, ratio width, ratio height, for example {1366, 768, 16, 9}.
		Global.optionsData.resolution = new int[4]{x, y, widthRatio, heightRatio};

		Global.SaveOptions();
	}

	public void SetSfxLevel(float sfxLevel)
	{
		audioMixer.SetFloat("sfxVol", sfxLevel);
		Global.optionsData.sfxVol = sfxLevel;
		Global.SaveOptions();
	}

	public void SetMusicLevel(float musicLevel)
	{
		audioMixer.SetFloat("musicVol", musicLevel);
		Global.optionsData.musicVol = musicLevel;
		Global.SaveOptions();
	}

	public void SetBrightnessLevel(float brightnessLevel)
	{
		Global.optionsData.brightness = brightnessLevel;
		Global.SaveOptions();
	}

	// Inputs are customized in real time. Change values directly in Dictionary<string, string> dict is permanent.
	public void BeginScanForInput(GameObject obj)
	{
		if(canScanForInput)
			return;
		else
			canScanForInput = true;

		// Remembers which button started the scan; its GameObject name selects the dict entry when
		// a key is caught.
		scanningSubject = obj;
		Text text = scanningSubject.GetComponentInChildren<Text>();
		scanningString = text.text;
		text.text = "Press a button..";
		block.SetActive(true);
	}

	void ScanForInput()
	{
		// Checks every KeyCode value in enum order; the first one pressed this frame wins. The
		// scan ends, the overlay is hidden and options are saved.
		var values = Enum.GetValues(typeof(KeyCode));
		for (int i = 0; i < values.Length; i++)
		{
			if (Input.GetKeyDown((KeyCode) values.GetValue(i)))
			{
				CustomControls.AddMapping(dict[scanningSubject.name], (KeyCode) values.GetValue(i));
				scanningSubject.GetComponentInChildren<Text>().text = ((KeyCode) values.GetValue(i)).ToString();
				canScanForInput = false;
				scanningSubject = null;
				block.SetActive(false);
				Global.SaveOptions();
				return;
			}
		}
	}

	public void InitInputDisplay()
	{
		// Entries with an empty key are skipped. Each remaining input name is matched against dict
		// values, and the button with the matching name gets the bound key's name as its label.
		foreach (KeyValuePair<string, KeyCode> mapping in Global.customInput)
		{
			if(mapping.Key != string.Empty)
			{
				foreach (KeyValuePair<string, string> button in dict)
				{
					if(mapping.Key == button.Value)
					{
						GameObject.Find(button.Key).GetComponentInChildren<Text>().text = mapping.Value.ToString();
					}
				}
			}
		}
	}
}
