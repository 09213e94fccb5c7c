/*
 * Controls a stats screen with two tabbed sections. Start shows the player stats text. GoToTab
 * switches the active tab of the left (scoreboard) or right (stats) section. It identifies a tab
 * by its parent and grandparent names, updates the section's text, then recolours that section's
 * buttons so only the clicked one uses the active colour.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PlayerStatsController : MonoBehaviour
{
	private SteamStatsAndAchievements steamStats;

	public Color activeTabColor;
	public Color unactiveTabColor;
	/// <summary>
	/// Keys take the form "tabName|sectionName", matching the strings built in GoToTab.
	/// </summary>
	private string leftSectionActive = "TopTen|LeftSection";
	private string rightSectionActive = "StatsLog|RightSection";
	private Text scoreboardDisplay;
	private Text statsDisplay;
	private static Dictionary<string,int> lb;

	// Use this for initialization
	void Start ()
	{
		scoreboardDisplay = GameObject.Find("ScoreboardDisplay").GetComponent<Text>();
		statsDisplay = GameObject.Find("StatsDisplay").GetComponent<Text>();

		DisplayStats();
	}
	
	// Update is called once per frame
	void Update ()
	{
	} 

	private void DisplayStats()
	{ 

		statsDisplay.text = Global.playerStatsData.ToString();

	}

	public void GoToTab(GameObject target)
	{
		// The clicked button's parent names the tab and its grandparent names the section, for
		// example "Friends|LeftSection".
		string targetTab = target.transform.parent.name + "|" + target.transform.parent.parent.name;

		// A click on a tab that is already active in either section changes nothing.
		if(targetTab == leftSectionActive || targetTab == rightSectionActive)
		{
			return;
		}

		switch(targetTab)
		{
			case "TopTen|LeftSection":
				leftSectionActive = targetTab;
				scoreboardDisplay.text = "Loading Top Ten Scores.";
			break;
			case "Relative|LeftSection":
				leftSectionActive = targetTab;
				scoreboardDisplay.text = "Loading Relative Scores.";
			break;
			case "Friends|LeftSection":
				leftSectionActive = targetTab;
				scoreboardDisplay.text = "Loading Friends Scores.";
			break;
			case "StatsLog|RightSection":
				rightSectionActive = targetTab;
				DisplayStats();
			break;
			case "Achievements|RightSection":
				rightSectionActive = targetTab;
				statsDisplay.text = "Loading Achievements.";
			break;
		}

		Button[] tabs;

		// Every Button under the section is reset to the inactive colour before the clicked one is
		// highlighted. This also happens for names the switch does not match.
		tabs = target.transform.parent.parent.GetComponentsInChildren<Button>();
		
		for(int i = 0; i < tabs.Length; i++)
		{
			tabs[i].GetComponent<Image>().color = unactiveTabColor;
		}
		
		target.GetComponent<Image>().color = activeTabColor;
	}
}
