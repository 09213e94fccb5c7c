/*
 * Provides the shared lifecycle for belt items. OnUse marks the item used and attaches a particle
 * effect to the player. Each UpdateBehavior tick calls UpdateConsumable, which counts the duration
 * down and calls EndConsumableEffects once it goes below zero. EndConsumableEffects removes the
 * particle effect and the item itself. OnDrop and the second half of UpdateConsumable handle a
 * dropped item: it is pushed once and becomes pickable again after 2.5 seconds.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class BaseConsumable : BasePickup 
{
	[HideInInspector]
	public float healthModifier;
	[HideInInspector]
	public float movementSpeedModifier;
	[HideInInspector]
	public float damageReductionModifier;
	
	[HideInInspector]
	public float consumableDuration;
	
	[HideInInspector]
	public bool hasBeenUsed;
	
	[HideInInspector]
	public ConsumableController consumableController;
	
	[HideInInspector]
	public string quality;
	
	public int beltPosition;
	
	public int whichBelt;
	
	protected GameObject itemParticles;
	
	public BaseConsumable():base(){}
	
	public override void Init () 
	{
		base.Init();
	}
	public virtual void OnUse()
	{
		hasBeenUsed = true;
		// Digits and hyphens are stripped from the object name, so "DamageReduction1" gives
		// "DamageReductionParticles". As a result, tiers of one item share a name, and the Find
		// check stops a second effect from stacking.
		string particleName = Regex.Replace(this.name, @"[\d-]", string.Empty) + "Particles";
		if(itemParticles != null && GameObject.Find(particleName) == null)
		{
			GameObject particle  = (GameObject)Instantiate(itemParticles,playerController.transform.position, Quaternion.identity);
			particle.transform.parent = playerController.transform;
			particle.name = particleName;
		}
	}
	public override void UpdateBehavior ()
	{
		base.UpdateBehavior();
		UpdateConsumable();
	}
	public virtual void UpdateConsumable()
	{
		// A used item whose duration is exactly zero matches neither branch, so it is not ended
		// from here.
		if(consumableDuration > 0 && hasBeenUsed)
		{
			consumableDuration -= Time.deltaTime*1.0f;
		}
		else if(consumableDuration < 0 && hasBeenUsed)
		{
			EndConsumableEffects();
		}
		
		// The pickup cooldown only advances while the inventory is closed.
		if(!canBePickedUp && !inventory.inventoryIsOpen)
		{
			pickUpTimer += Time.deltaTime*1.0f;

			if(pushThis)
			{
				Debug.Log("Pushing this");
				this.GetComponent<Rigidbody2D>().AddForce(new Vector3(Random.Range(-1.0f,1.0f),Random.Range(-1.0f,1.0f)).normalized*pushForce);
				// Clearing the flag makes the random push happen once per drop.
				pushThis = false;
			}
			
			if(pickUpTimer >= 2.5f)
			{
				canBePickedUp = true;
			}
		}
	}
	public virtual void EndConsumableEffects()
	{
		GameObject go = GameObject.Find(Regex.Replace(this.name, @"[\d-]", string.Empty) + "Particles");
		if(go != null)
		{
			Destroy(go);
		}
		Destroy(this.gameObject);
	}
	/// <summary>
	/// Rotates the vector counterclockwise by the given angle in radians. For example, rotating
	/// (1,0) by π/2 gives (0,1).
	/// </summary>
	public Vector2 RotateVector(Vector2 v, float radians) 
	{
	    Vector2 newVector = new Vector2();
	    newVector.x = v.x * Mathf.Cos(radians) - v.y * Mathf.Sin(radians);
	    newVector.y = v.x * Mathf.Sin(radians) + v.y * Mathf.Cos(radians);
	   	return newVector;
	}
	public virtual void OnDrop()
	{
		canBePickedUp = false;
		pushThis = true;
	}
}
