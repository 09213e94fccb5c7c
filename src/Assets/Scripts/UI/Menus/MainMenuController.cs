/*
 * Moves the menu container so a chosen submenu comes into place. GoTo sets start and end anchored
 * positions and resets a timer; Update then eases between them over lerpTime. The end is the
 * negated anchored position of the target child, so a child at (1920, 0) moves the container to
 * (-1920, 0). Character select instead swaps visibility with file select. The back button appears
 * once a slide finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MainMenuController : MonoBehaviour {

    private RectTransform rect;
    public float lerpTime;
    private float lerpTimer;
    private Vector3 startPos;
    private Vector3 endPos;
    private static Dictionary<string, int> la;
    private string curMenu;
    private GameObject backButton;
    private bool turnBackButtonOn;

    void Awake()
    {
        // Global is initialised in Awake, before any Start that reads it runs.
        if (!Global.isInit)
            Global.Init();
    }

    void Start () {
        rect = GetComponent<RectTransform>();
        // The timer starts full, so no slide runs until GoTo resets it.
        lerpTimer = lerpTime;
        curMenu = "MainMenu";

        transform.FindChild("CharacterSelect").gameObject.SetActive(false);

        backButton = GameObject.Find("BackButton");
        turnBackButtonOn = false;
        backButton.SetActive(false);
    }
	
	void Update () {
        if (lerpTimer < lerpTime)
        {
            lerpTimer += Time.deltaTime*1f;
            float perc = lerpTimer / lerpTime;
            // Cosine ease in and out: perc 0 gives 0, 0.5 gives 0.5 and 1 gives 1, with slow
            // starts and ends.
            perc = (Mathf.Cos((perc + 1) * Mathf.PI) / 2f) + 0.5f;
            rect.anchoredPosition = Vector3.Lerp(startPos, endPos, perc);

            if (lerpTimer >= lerpTime)
            {
                lerpTimer = lerpTime;
                rect.anchoredPosition = endPos;

                if (turnBackButtonOn)
                {
                    backButton.SetActive(true);
                    turnBackButtonOn = false;
                }
            }
        }
	}

    public void GoTo(string name)
    {
        turnBackButtonOn = true;
        switch(name){

            case "MainMenu":
                //If we're on character select go back from there
                if (curMenu == "CharacterSelect")
                {
                    // From character select, MainMenu only swaps back to file select without
                    // sliding, though curMenu still becomes MainMenu.
                    transform.FindChild("CharacterSelect").gameObject.SetActive(false);
                    transform.FindChild("FileSelect").gameObject.SetActive(true);
                }
                else
                {
                    // Heading to the main menu hides the back button and cancels its pending
                    // reappearance.
                    backButton.SetActive(false); turnBackButtonOn = false;
                    startPos = rect.anchoredPosition;
                    endPos = transform.FindChild(name).GetComponent<RectTransform>().anchoredPosition;
                    endPos = -endPos;
                    lerpTimer = 0f;
                }
                break;

            case "CharacterSelect":
                transform.FindChild("CharacterSelect").gameObject.SetActive(true);
                transform.FindChild("FileSelect").gameObject.SetActive(false);
                break;

            default:
                startPos = rect.anchoredPosition;
                endPos = transform.FindChild(name).GetComponent<RectTransform>().anchoredPosition;
                endPos = -endPos;
                lerpTimer = 0f;
                break;
        }
        curMenu = name;
    }


}
