using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds references to the six rune icon objects and their sprite sets; Start and Update set
/// nothing.
/// </summary>
public class HUDRuneIcons : MonoBehaviour 
{
	public GameObject ShipRune1Icon;					// Icon for Ship Rune 1
	public GameObject ShipRune2Icon;					// Icon for Ship Rune 2
	public GameObject ShipRune3Icon;					// Icon for Ship Rune 3
	public GameObject SpearRune1Icon;					// Icon for Spear Rune 1
	public GameObject SpearRune2Icon;					// Icon for Spear Rune 2
	public GameObject SpearRune3Icon;					// Icon for Spear Rune 3
	public Sprite[] ShipRuneIconImages;					// Images for the ship runes
	public Sprite[] SpearRuneIconImages;				// Images for the spear runes

	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
}
