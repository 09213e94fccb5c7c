/*
 * Splits a released spear into angled copies. Each rune adds four to the spear's split total. Only
 * the rune that first marked the spear fires splits, one per call, and it destroys the spear once
 * its own count reaches the total.
 */
using UnityEngine;

public class SplitShotRune3 : BaseRune
{
	int splitShots = 4;
	int splitShotCounter = 0;

	GameObject spear;
	GameObject newSpear;
	SpearProjectile newSpearProjectile;
	bool originalSpear = false;

	SplitShotRune3 splitShotRune3;
	// Use this for initialization

	public override void Init ()
	{
		base.Init ();

		spearProjectile = gameObject.GetComponent<SpearProjectile> ();

		spearProjectile.splitShotTotal += splitShots;

		if (!spearProjectile.hasSplitShot)
			originalSpear = true;

		spearProjectile.hasSplitShot = true;

		spear = gameObject;

        spearRuneType = SpearRuneType.SplitShotRune3;
	}
	
	public override void SpecialEffectWhileReleased ()
	{
		base.SpecialEffectWhileReleased ();
		if (spearManager.hasShot && splitShotCounter < spearProjectile.splitShotTotal && originalSpear)
		{
			splitShotCounter++;
			SplitShot ();
		}


	}

	/// <summary>
	/// Copies fan out on alternating sides at a growing angle: with a total of 4 the gap is 3
	/// degrees, and if the projectile counter starts at 0 the shots go to -3, +6, -9 and +12
	/// degrees.
	/// </summary>
	void SplitShot ()
	{
		float degreeGap;
		if (spearProjectile.splitShotTotal <= 6)
		{
			degreeGap = 3f;
		}
		else if (spearProjectile.splitShotTotal <= 12)
		{
			degreeGap = 2f;
		}
		else
		{
			degreeGap = 1.5f;
		}

		Vector2 dir = spearProjectile.direction;
		spearProjectile.splitShotCounter++;
		if (splitShotCounter % 2 == 0)
		{
			dir = RotateVector (dir, degreeGap * spearProjectile.splitShotCounter * Mathf.Deg2Rad);
		}
		else
		{
			dir = RotateVector (dir, -degreeGap * spearProjectile.splitShotCounter * Mathf.Deg2Rad);
		}




		newSpear = (GameObject) Instantiate (spear, (Vector2) transform.position + dir, transform.rotation); 
		newSpearProjectile = newSpear.GetComponent<SpearProjectile> ();
		splitShotRune3 = newSpear.GetComponent<SplitShotRune3> ();
		splitShotRune3.splitShotCounter++;
		newSpearProjectile.speed = spearProjectile.speed;
		newSpearProjectile.direction = dir;

		if (splitShotCounter == spearProjectile.splitShotTotal)
			Destroy (gameObject);
	}

	/// <summary>
	/// Standard 2D rotation; positive radians turn counter-clockwise.
	/// </summary>
	Vector2 RotateVector ( Vector2 v, float radians)
	{
		float ca = Mathf.Cos (radians);
		float sa = Mathf.Sin (radians);
		return new Vector2 (ca * v.x - sa * v.y, sa * v.x + ca * v.y);
    }
}
