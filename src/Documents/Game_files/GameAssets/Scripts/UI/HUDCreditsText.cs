/*
 * Shows the player's credits as text, re-read every frame from the player controller found at
 * start.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDCreditsText : MonoBehaviour 
{
	private Text text;
	private PlayerController player;

	void Start () 
	{
		player = MultiTags.FindWithMultiTag("Player").GetComponent<PlayerController>();
		text = GetComponent<Text>();
	}

	void Update () 
	{
		text.text = player.credits.ToString();
	}
}
