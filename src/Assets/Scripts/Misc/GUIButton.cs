/*
 * Handles the game's screen and menu buttons. Update moves the start, story and biome screens on
 * when StartButton is pressed, once the Loader's fade has ended or the score has loaded. OnPress,
 * wired to UI buttons, switches on buttonName to play a click, load a scene, change the main menu
 * page, open a web page or quit. Start needs an object named "Loader" and, on biome screens, a
 * ScoreManager on "GameCanvas".
 */
using UnityEngine;

public class GUIButton : MonoBehaviour {

	/// <summary>
	/// Start registers these clip paths with AudioManager, and OnPress plays clips by the same
	/// paths.
	/// </summary>
	string[] sfx = new string[] { "UI/Click/ClickConfirm", "UI/Click/ClickBack", "UI/Click/ClickSelect" };

	public bool isStartScreen; // For main start screen.
	bool isLoading; // For loading.
	public bool isStoryScreen; // For storyscreen.
	public bool isBiomeScreen;

	public ButtonName buttonName;
	ScoreManager scoreManager; //Used for map continue button and its dependency upon score manager loading background
	Loader loader;

	// Use this for initialization
	void Start () {
		// Start fails in any scene that has no Loader object, even though only Update reads it.
		loader = GameObject.Find ("Loader").GetComponent<Loader> ();
		if (isBiomeScreen)
			scoreManager = GameObject.Find ("GameCanvas").GetComponent<ScoreManager> ();
		AudioManager.Generate(gameObject, sfx, true);
	}
	
	// Update is called once per frame
	void Update () {

		// Start / skip start screen.
		if(isStartScreen && CustomControls.GetButtonDown("StartButton") && 
		   loader.fadeTime == loader.lerpTimer) {
            // Reached only once lerpTimer equals fadeTime, which is taken to mean the fade is
            // done. Until then the input is ignored, and the story screen below uses the same
            // check.
            Global.LoadLevel("Tutorial");   
		}

		if (isStoryScreen && CustomControls.GetButtonDown("StartButton") &&
		    loader.fadeTime == loader.lerpTimer)
		{
            Global.LoadLevel("Start");
		}

		// scoreManager is only assigned when isBiomeScreen is true, and the short-circuit && keeps
		// it from being read otherwise.
		if (isBiomeScreen && CustomControls.GetButtonDown("StartButton") && scoreManager.doneLoadingScore)
		{
			// Saves slot 1 before the map scene loads.
			Global.instance.SaveGame(1);
            Global.LoadLevel("Map"); 
        }
	
	}

	/// <summary>
	/// obj is read only by MapScreen_PlayDemoAgain. Every other case ignores it.
	/// </summary>
	public void OnPress(Object obj = null) {

		switch (buttonName) {
		
		case ButtonName.StoryScreen_Skip:
			// Initializes Global and stops the intro movie before the start scene loads.
			Global.Init();
			GameObject.Find("RawImage").GetComponent<PlayMovie>().movie.Stop();
			AudioManager.Play(this.gameObject, "UI/Click/ClickConfirm");
			Global.LoadLevel("Start");
			break;

		case ButtonName.StartScreen_Start:
			AudioManager.Play(this.gameObject, "UI/Click/ClickConfirm");
			Global.LoadLevel("Tutorial");
			break;

		case ButtonName.TutorialScreen_Skip:
			if (Global.isDemo)
			{
				AudioManager.Play(this.gameObject, "UI/Click/ClickSelect");
				Global.LoadLevel("Map");
			}
			else
			{
				AudioManager.Play(this.gameObject, "UI/Click/ClickSelect");
				Global.LoadLevel("Map");
			}
			break;

		case ButtonName.Game_Continue:
		    AudioManager.Play(this.gameObject, "UI/Click/ClickSelect");
			// Continues to the map only after a win with currentLevel below 4. Otherwise
			// everything is reset and DemoOver loads.
			if(ScoreManager.hasWon && Global.currentLevel < 4){
				Global.whipeSave = false;
				Global.instance.SaveGame(1);
                Global.LoadLevel("Map"); 
			}
			else {
				Global.Reset();
                Global.LoadLevel("DemoOver");
			}
			break;

		case ButtonName.MapScreen_Website:
			AudioManager.Play(gameObject, "UI/Click/ClickSelect");
			Application.OpenURL("http://www.examplegame.example");
			break;

		case ButtonName.MapScreen_Facebook:
			AudioManager.Play(gameObject, "UI/Click/ClickSelect");
			Application.OpenURL("http://www.facebook.com/examplegame");
			break;

		case ButtonName.MapScreen_Twitter:
			AudioManager.Play(gameObject, "UI/Click/ClickSelect");
			Application.OpenURL("http://www.twitter.com/examplegame");
			break;

		case ButtonName.MapScreen_PlayDemoAgain:
			// Expects obj to be a GameObject and hides its parent. A null obj makes the access
			// below throw.
			AudioManager.Play(this.gameObject, "UI/Click/ClickSelect");
			((GameObject)obj).transform.parent.gameObject.SetActive(false);
			break;

		case ButtonName.MapScreen_ExitDemo:
			AudioManager.Play(this.gameObject, "UI/Click/ClickSelect");
			Application.Quit();
			break;
		
		case ButtonName.MainMenuScreen_PlayGame:
			AudioManager.Play(this.gameObject, "UI/Click/ClickSelect");
			// A save file sends the player to file selection first. Without one, the player goes
			// straight to character select.
			if(Global.hasSaveFile) {
				FindObjectOfType<MainMenuController>().GoTo("FileSelect");
			} else {
				FindObjectOfType<MainMenuController>().GoTo("CharacterSelect");
			}
			break;

		case ButtonName.MainMenuScreen_PlayerStats:
			AudioManager.Play(this.gameObject, "UI/Click/ClickSelect");
			FindObjectOfType<MainMenuController>().GoTo("PlayerStats");
			break;

        case ButtonName.MainMenuScreen_Options:
			AudioManager.Play(this.gameObject, "UI/Click/ClickSelect");
			FindObjectOfType<MainMenuController>().GoTo("Options");
			break;
				
		case ButtonName.MainMenuScreen_Credits:
			AudioManager.Play(this.gameObject, "UI/Click/ClickSelect");
            FindObjectOfType<MainMenuController>().GoTo("Credits");
			break;

		case ButtonName.MainMenuScreen_Back:
			AudioManager.Play(this.gameObject, "UI/Click/ClickBack");
			FindObjectOfType<MainMenuController>().GoTo("MainMenu");
			break;

		case ButtonName.MainMenuScreen_Exit:
			AudioManager.Play(this.gameObject, "UI/Click/ClickSelect");
			Application.Quit();
			break;

		// All three slots lead to character select. No slot number is stored here.
		case ButtonName.FileSelectScreen_File1:
		case ButtonName.FileSelectScreen_File2:
		case ButtonName.FileSelectScreen_File3:
			AudioManager.Play(this.gameObject, "UI/Click/ClickSelect");
			FindObjectOfType<MainMenuController>().GoTo("CharacterSelect");
			break;
			
		case ButtonName.PauseMenu_Close:
			// GameObject.Find only finds active objects, so this works while the QuitGame panel is
			// showing.
			GameObject.Find ("QuitGame").SetActive (false);
			break;

		case ButtonName.PauseMenu_Quit:
			AudioManager.Play(this.gameObject, "UI/Click/ClickSelect");
			Application.Quit ();
			break;

		// Goes back to the start scene without a click sound.
		case ButtonName.DemoOverScreen_Replay:
			Global.LoadLevel("Start");
			break;
		// Opens an external page in the browser.
		case ButtonName.Pre_Order:
			Debug.Log("ayee");
			Application.OpenURL("https://www.kickstarter.com/projects/examplestudio/examplegame?token=TOKEN_PLACEHOLDER");
			break;
		}
	
	}
}
