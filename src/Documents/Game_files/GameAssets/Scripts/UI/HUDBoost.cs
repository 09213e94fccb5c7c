using UnityEngine;
using UnityEngine.UI;

public class HUDBoost : MonoBehaviour 
{
	public Color activatedColor;						// Color to set the icons to when activated
	public float pulseTime;								// How long the cooldown will pulse for
	private float pulseTimer;							// Timer variable for when the cooldown is pulsing
	private PlayerController player;					// Reference to the player controller
	private Image boostCooldown;						// Reference to the boost cooldown bar that flashes when boost is used
	private float regenSpeed;							// Rate that the boost charges regenerate
	private float maxBoost;
	private float curBoost;
	private Slider[] sliders;
	private Color startColor;
	private Color endColor;
	private bool canStopPulse;

	void Start() 
	{
		player = GameObject.Find("Player").GetComponent<PlayerController>();
		sliders = GetComponentsInChildren<Slider>();

		boostCooldown = transform.FindChild("BoostCoolDown").GetComponent<Image>();
		boostCooldown.gameObject.SetActive(false);

		// pulseTimer equal to pulseTime means idle (no pulse running).
		pulseTimer = pulseTime;

		// Starting transparent and ending opaque makes the first half-cycle a fade-in.
		startColor = Color.white;
		startColor.a = 0;
		endColor = Color.white;
		canStopPulse = false;
	}
	
	void Update() 
	{
		// ChangeSliderColor reads the values set here, so this must run first.
		ChangeSliderValue();
		ChangeSliderColor();
		BoostCooldownFlash();
	}

	void ChangeSliderValue()
	{
		int first = -1;

		// Loop through the three sliders representing the 3 boost charges
		for(int i = 0; i < 3; i++)
		{
			// If the player has more charges than the slider represents, set the slider value to 1, otherwise 0
			sliders[i].value = player.boostCharges > i ? 1 : 0;

			// Allow the first empty slider to display the filling cooldown process
			if(sliders[i].value == 0 && first == -1)
			{
				first = i;
				// Cooldown fill fraction, e.g. boostCooldown 3 and tempBoostCooldown 1 give (3 -
				// 1) / 3 ≈ 0.67.
				sliders[i].value = (player.boostCooldown - player.tempBoostCooldown) / player.boostCooldown;
			}
		}
	}

	void ChangeSliderColor()
	{
		Color c;			// Color variable so the for loop doesnt have to keep checking which if statement to go throughr

		// Set the charge icons to player selected color when full, otherwise white
		for(int i = 0; i < 3; i++)
		{
			if(sliders[i].value == 1)
			{
				c = activatedColor;
			}
			else
			{
				c = Color.white;
			}

			sliders[i].GetComponentInChildren<Image>().color = c;
		}
	}

	void BoostCooldownFlash()
	{
		if(pulseTimer == pulseTime)
		{
			// The pulse starts only when the last charge is spent while boosting, and only while
			// idle.
			if(player.boostCharges == 0 && player.isBoosting)
			{
				pulseTimer = 0;
				boostCooldown.gameObject.SetActive(true);
			}
		}
		else
		{
			if(player.boostCharges == 0 && player.tempBoostCooldown <= player.boostCooldown)
			{
				canStopPulse = true;
			}
		}

		// Each half-cycle fades between the two colors. At its end the colors swap, so the bar
		// alternates fading in and out.
		if(pulseTimer < pulseTime)
		{
			pulseTimer += Time.deltaTime * 1;
			float t = pulseTimer / pulseTime;

			boostCooldown.color = Color.Lerp(startColor, endColor, t);

			if(pulseTimer >= pulseTime)
			{
				// The pulse stops only after a fade-out ends and charges have been empty during
				// the pulse, so the bar is hidden while transparent.
				if(canStopPulse && endColor.a == 0)
				{
					canStopPulse = false;
					// Restoring the idle value lets the check at the top detect the next trigger.
					pulseTimer = pulseTime;
					boostCooldown.color = endColor;
					boostCooldown.gameObject.SetActive(false);
				}
				else
				{
					pulseTimer = 0;
					Color prev = startColor;
					startColor = endColor;
					endColor = prev;
				}

			}
		}
	}
}
