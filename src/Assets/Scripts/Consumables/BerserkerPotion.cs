using UnityEngine;

/// <summary>
/// Strengthens the player's attack for ten seconds. It sets the player's damage reduction to -0.5,
/// adds to the spear damage modifier, and pulses the color of the player's sprite materials between
/// two red tints. Sprites are cached from playerTransform in Init. Ending the effect resets both
/// stats to 0 rather than subtracting, and sets every material back to white.
/// </summary>
public class BerserkerPotion : BaseConsumable {

	public float damageReductionAmountByPercentage = 0.5f;
	public float spearDamageIncrease = 1;
	public float tintIntensityMax = 5.0f;
	public float tintIntensityMin = 3.0f;
	public float tintChangeTime = 0.25f;
	private string[] sfx = new string[] {"VFX/Potions/Berzerker"};
	
	
	private Color startColor;
	private Color endColor;
	private bool canChangeTint;
	private float curLerpTime;
	private SpriteRenderer[] sprites;
	
	public BerserkerPotion():base(){}
	// Use this for initialization
	public override void Init () 
	{
		base.Init();
		quality = "Rare";
		consumableType = ConsumableType.BerserkerPotion;
		sprites = playerTransform.GetComponentsInChildren<SpriteRenderer>();
		canChangeTint = false;
		// Dividing white by the larger number gives a deeper red. Min gives (1.33, 0.33, 0.33) and
		// max gives (1.2, 0.2, 0.2), each with red added to a fraction of white.
		startColor = Color.red+Color.white/tintIntensityMin;
		endColor = Color.red+Color.white/tintIntensityMax;
		itemParticles = (GameObject)Resources.Load("ParticleEffects/Consumables/BerserkerParticlesLoad");
		AudioManager.Generate(gameObject, sfx, true);
	}
	public override void OnUse()
	{
		base.OnUse();
		damageReductionModifier = damageReductionAmountByPercentage;
		playerController.damageReduction = -damageReductionModifier;
		spearManager.spearDamageModifier += spearDamageIncrease;
		consumableDuration = 10.0f;
		canChangeTint = true;
		AudioManager.Play(gameObject, "VFX/Potions/Berzerker");
	}
	public override void UpdateConsumable ()
	{
		base.UpdateConsumable();
		if(canChangeTint)
		{
			ChangeTint();
		}
	}
	public override void EndConsumableEffects ()
	{
		base.EndConsumableEffects();
		spearManager.spearDamageModifier = 0;
		playerController.damageReduction = 0;
		canChangeTint = false;
		for(int i = 0; i < sprites.Length; i++)
		{
			sprites[i].material.color = Color.white;
		}
	}
	/// <summary>
	/// Lerps over tintChangeTime (0.25 s), then swaps the two endpoints and restarts, so the tint
	/// ping-pongs. No color is set on the frame the swap happens.
	/// </summary>
	private void ChangeTint()
	{
		curLerpTime += Time.deltaTime;
		if(curLerpTime <= tintChangeTime)
		{
			float lerp = curLerpTime/tintChangeTime;
			Color desiredColor = Color.Lerp(startColor,endColor,lerp);
			for(int i = 0; i < sprites.Length; i++)
			{
				sprites[i].material.color = desiredColor;
			}
		}
		else
		{
			Color temp = startColor;
			startColor = endColor;
			endColor = temp;
			curLerpTime = 0;
		}
	}
}
