/*
 * Shows the player's key count as text, re-read every frame from the player controller found at
 * start.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDKeys : MonoBehaviour 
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
		text.text = player.keys.ToString();
	}
}
