using UnityEngine;
using UnityEngine.UI;

public class HUDHealth : MonoBehaviour 
{
	public Text healthBarText;							// Text Component under the health bar
	public Image healthBarFill;

	private PlayerController player;					// Reference to the player controller
	private float maxHealth;							// Reference to the player's health
	private float curHealth;							// Reference to the player's health
	private Slider slider;								// Get the slider on the Gameobject
	private HSBColor maxHealthColor;					// Color data for maximum health
	private HSBColor curHealthColor;

	void Start () 
	{
		player = GameObject.Find("Player").GetComponent<PlayerController>();
		slider = GetComponentInChildren<Slider>();
		maxHealthColor = new HSBColor(healthBarFill.color);
		curHealthColor = new HSBColor(healthBarFill.color);
	}
	
	void Update () 
	{	
		maxHealth = player.maxHealth;
		// The text shows curHealth before it is refreshed below.
		healthBarText.text = Mathf.Floor(curHealth).ToString();

		curHealth = player.health;

		// Set the size of the bar and slider properties based on maximum health
		RectTransform sliderRect = slider.gameObject.GetComponent<RectTransform>();
		// Width grows 15 units per full 10 max health, e.g. 100 or 105 both give 150.
		float x = ((int)(maxHealth / 10) * 15);
		float y = sliderRect.sizeDelta.y; 
		sliderRect.sizeDelta = new Vector2(x, y);
		slider.maxValue = maxHealth;

		// Shows health in steps of 10, e.g. 57 displays as 50.
		slider.value = (int)(curHealth / 10) * 10;


		curHealthColor = maxHealthColor;
		// Scales hue by the health fraction, e.g. at 50 of 100 health the hue is half the starting
		// hue.
		curHealthColor.h = (curHealthColor.h / (maxHealth / curHealth));
		healthBarFill.color = curHealthColor.ToColor();
	}
}
