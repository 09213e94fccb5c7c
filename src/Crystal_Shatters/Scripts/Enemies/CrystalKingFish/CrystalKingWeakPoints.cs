/*
 * Weak point for the Crystal King's body. Each SpecialUpdate, a point flagged as right or left
 * flesh watches for any health drop and asks the `CrystalKingFish` to activate that side's eye, at
 * most once. On the first frame `fadeAway` is seen, it reparents itself, adopts the listed
 * children, disables the cannon and flap components beneath it and deactivates the listed objects.
 * Init must run before SpecialUpdate, as it sets `crystalKing` and the health baseline, and it
 * starts a half-second poll that lowers `weakPointDamage` and `weakPointWeight` for each faded or
 * inactive body sprite. CustomWeakPointEffect revives the point depending on the king's eye
 * position.
 */
using UnityEngine;
using System.Collections;

public class CrystalKingWeakPoint : WeakPoint {

	public Transform[] newChildren;
	public Transform newParent;
	public GameObject[] disableTheseObjectsOnDeath;
	private bool hasFlipped;
	public SpriteRenderer[] kingBodyParts;
	public SpriteRenderer[] kingBodyMovementPartys;
	private SpriteRenderer thisSprite;
	/// <summary>
	/// Last health seen, so each drop is noticed once; the eye flags on the king stop repeat
	/// activations.
	/// </summary>
	private float temporaryHealth;
	public bool rightSideFleshPoint;
	public bool leftSideFleshPoint;
	private CrystalKingFish crystalKing;

	public override void SpecialUpdate()
	{
		// The right flag wins if both are set, because the left branch is an else.
		if (rightSideFleshPoint)
		{
			if (health < temporaryHealth)
			{
				temporaryHealth = health;
				if (!crystalKing.rightEyeActivated)
				{
					crystalKing.rightEyeActivated = true;
					crystalKing.ActivateRightEye();
				}
			}
		}
		else if (leftSideFleshPoint)
		{
			if(health < temporaryHealth)
			{
				temporaryHealth = health;
				if(!crystalKing.leftEyeActivated)
				{
					crystalKing.leftEyeActivated = true;
					crystalKing.ActivateLeftEye();	
				}
			}
		}

		if (fadeAway && !hasFlipped)
		{
			hasFlipped = true; //we only want this executed once
			if (newParent != null)
			{
				transform.SetParent(newParent);
				// Children are only adopted when a new parent is set.
				for (int i = 0; i < newChildren.Length; i++)
				{
					newChildren[i].transform.SetParent(this.transform);
				}
			}

			//disable cannons on death
			CrystalKingFishCannon[] cannons = GetComponentsInChildren<CrystalKingFishCannon>();
			CrystalKingFishFlap[] wings = GetComponentsInChildren<CrystalKingFishFlap>();
			
			for(int i=0; i<cannons.Length; i++)
			{
				cannons[i].enabled = false;
			}
			//disable wings on death
			for(int i=0; i<wings.Length; i++)
			{
				wings[i].enabled = false;
			}
			for(int i=0;i<disableTheseObjectsOnDeath.Length;i++)
			{
				if(disableTheseObjectsOnDeath[i] != null)
				{
					disableTheseObjectsOnDeath[i].SetActive(false);
				}
			}
			
		}
		// Runs after the death handling so the base logic sees this frame's changes.
		base.SpecialUpdate();
	}

	public override void Init()
	{
		base.Init();
		StartCoroutine("CheckForLosses");
		thisSprite = GetComponent<SpriteRenderer>();
		temporaryHealth = health;
		crystalKing = baseAI.GetComponent<CrystalKingFish>();
	}

	IEnumerator CheckForLosses()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.5f);
			for(int i=0; i < kingBodyParts.Length; i++)
			{
				// A body part counts as lost when its alpha is at most 0.1 or its object is
				// inactive; each loss lowers `weakPointDamage` by 1000, so two lost parts remove
				// 2000.
				if(kingBodyParts[i].color.a <= 0.1f || !kingBodyParts[i].gameObject.activeSelf)
				{
					weakPointDamage -= 1000f;
					// Swapping the entry for this point's own sprite stops the same lost part from
					// being counted on the next poll.
					kingBodyParts[i] = thisSprite;
				}
			}	
			for(int i=0; i < kingBodyMovementPartys.Length; i++)
			{
				if(kingBodyMovementPartys[i].color.a <= 0.1f || !kingBodyMovementPartys[i].gameObject.activeSelf)
				{
					// Each lost movement part lowers the weight by 0.1; three losses remove 0.3.
					weakPointWeight -= 0.1f;
					kingBodyMovementPartys[i] = thisSprite;
				}
			}	
		}
	}

	public override void CustomWeakPointEffect()
	{
		base.CustomWeakPointEffect();
		// In the first eye position the point is fully restored and can be destroyed again. In the
		// second it is also restored, but with damage set to 99999 and the custom effect turned
		// off, so no further revival follows.
		if(crystalKing.eyePosition1)
		{
			juiceTimer = 0f;
			deadWaitTimer = 0f;
			crystalKing.PullOnEyeActivate();
			health = maxHealth;
			tempHealth = health;
			totalDamage = 0f;
			hasBeenDestroyed = false;
		}
		else if(crystalKing.eyePosition2)
		{
			juiceTimer = 0f;
			deadWaitTimer = 0f;
			crystalKing.PullOnEyeActivate();
			weakPointDamage = 99999f;
			health = maxHealth;
			tempHealth = health;
			totalDamage = 0f;
			hasBeenDestroyed = false;
			customWeakPointEffect = false;
		}
	}
}
