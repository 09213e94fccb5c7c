/*
 * Throws sixteen epic-tier bombs from the player in alternating fanned directions and destroys the
 * item at once. The ring multiplier starts at 0.6 and rises by 0.25 after bombs 0, 4, 8 and 12.
 * That gives five speed rings: 0.6, 0.85, 1.10, 1.35 and 1.60, with the last covering bombs 13 to
 * 15.
 */
using UnityEngine;

public class Bombs4 : BaseConsumable {


	public int numberOfBombs = 16;
	private float ringModifier = 1.0f;
	private float tempDistanceBetweenBombs;
	public float distanceBetweenBombs = 90f;
	
	public GameObject bomb;
	private BombBehavior bombBehavior;
	
	public Bombs4():base(){}

	// Use this for initialization
	public override void Init () 
	{
		base.Init();
		quality = "Epic";
		consumableType = ConsumableType.Bombs4;
	}
	public override void OnUse()
	{
		base.OnUse();
		ringModifier = 0.6f;
		
		Vector2 rando = new Vector2(Random.value,Random.value);
		rando.Normalize();
		tempDistanceBetweenBombs = Random.Range(0.9f,1.1f)*distanceBetweenBombs;
		
		for(int i = 0; i < numberOfBombs; i++)
		{
			
			if(i%2 == 0)
			{
				rando = RotateVector(rando, (tempDistanceBetweenBombs * i) * Mathf.Deg2Rad );
			}
			else
			{
				rando = RotateVector(rando, -(tempDistanceBetweenBombs * (i)) * Mathf.Deg2Rad );
			}
			GameObject tempBomb = (GameObject)Instantiate(bomb,playerController.transform.position,this.transform.rotation);
			tempBomb.name = i.ToString();
			bombBehavior = tempBomb.GetComponent<BombBehavior>();
			bombBehavior.speed *= ringModifier;
			bombBehavior.direction = rando;
			// Type 3 selects the 100-damage bomb in BombBehavior.Start.
			bombBehavior.bombType = 3;
			
			if(i%4 == 0)
			{
				ringModifier += 0.25f;
			}
		}
		Destroy(this.gameObject);
	}
	public override void UpdateConsumable ()
	{
		base.UpdateConsumable();
	}
	public override void EndConsumableEffects ()
	{
		base.EndConsumableEffects();
	}
}
