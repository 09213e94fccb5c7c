/*
 * Makes the player (found by the name "Player") translucent for ten seconds and moves it to layer
 * 21. When the effect ends it restores layer 11 and full opacity, and only then lets the base
 * class destroy the item. Sprites tagged AlphaChange are left untouched in both directions.
 */
using UnityEngine;

public class AthenasWhisper : BaseConsumable {

	public AthenasWhisper():base(){}
	
	// Use this for initialization
	public override void Init () 
	{
		base.Init();
		hasBeenUsed = false;
		quality = "Epic";
		consumableType = ConsumableType.AthenasWhisper;
		player = GameObject.Find("Player");
		spearManager = player.GetComponent<SpearManager>();
		itemParticles = (GameObject)Resources.Load("ParticleEffects/Consumables/AthenaParticlesLoad");
	}
	public override void OnUse()
	{
		base.OnUse();
		player.gameObject.layer = 21;
		consumableDuration = 10.0f;
		SpriteRenderer[] sprites = player.GetComponentsInChildren<SpriteRenderer>();
		for(int i = 0; i < sprites.Length; i++)
		{
			if(!sprites[i].gameObject.HasTag("AlphaChange"))
			{
				sprites[i].color = new Color(1.0f,1.0f,1.0f,0.2f);
			}
		}
	}
	public override void UpdateConsumable ()
	{
		base.UpdateConsumable();
	}
	public override void EndConsumableEffects ()
	{
		// The player is restored here, before base.EndConsumableEffects destroys this item.
		player.gameObject.layer = 11;
		Debug.Log("hit");
		SpriteRenderer[] sprites = player.GetComponentsInChildren<SpriteRenderer>();
		for(int i = 0; i < sprites.Length; i++)
		{
			if(!sprites[i].gameObject.HasTag("AlphaChange"))
			{
				sprites[i].color = new Color(1.0f,1.0f,1.0f,1.0f);
			}
		}
		base.EndConsumableEffects();
	}
}
