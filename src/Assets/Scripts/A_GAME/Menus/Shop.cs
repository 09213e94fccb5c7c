/*
 * Spawns random loot from this object's position. Start copies the item pools from the Chest
 * resource prefab and shifts the rarity weights for the current level. The RewardItems coroutine
 * then spawns either every override item or a random number of drops. Each drop is first rolled as
 * a health pickup; otherwise a weighted roll picks credits or a rune, and two more weighted rolls
 * pick the rune type and rarity. Every spawned object is pushed toward the player at a small
 * random angle through RotateVector, and each random drop also gets a child bounce collider.
 * RewardItems needs the player reference and the pools, so Start must have run first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// RewardItems is a coroutine, so callers must run it through StartCoroutine; all chance fields are
/// relative weights or percents read at roll time.
/// </summary>
public class FishDrops : MonoBehaviour {

	private float biomeLevel;

	public GameObject credits;

	/// <summary>
	/// When this array has any entries, RewardItems spawns exactly these prefabs, one per 0.1 s,
	/// and skips every random roll.
	/// </summary>
	public GameObject[] overrideItems;
	
	[Header("Consumables Variables")]
	public GameObject[] commonConsumables;
	public GameObject[] uncommonConsumables;
	public GameObject[] rareConsumables;
	public GameObject[] epicConsumables;
	public GameObject[] legendaryConsumables;

	[Header ("Boat Rune Variables")]
	public GameObject[] commonBoatRune;
	public GameObject[] uncommonBoatRune;
	public GameObject[] rareBoatRune;
	public GameObject[] epicBoatRune;
	public GameObject[] legendaryBoatRune;

	[Header ("Weapon Rune Variables")]
	public GameObject[] commonWeaponRune;
	public GameObject[] uncommonWeaponRune;
	public GameObject[] rareWeaponRune;
	public GameObject[] epicWeaponRune;
	public GameObject[] legendaryWeaponRune;

	[Header ("Main Variables")]
	public int chanceOfCredits = 1000;
	public int chanceOfRunes = 10;

	/// <summary>
	/// Upper bound of a float roll whose truncated value is the number of drops; see the worked
	/// count in RewardItems.
	/// </summary>
	public float maxNumberOfItemsDropped = 1;

	/// <summary>
	/// Weights for the rune type roll; with the defaults 15, 2 and 2 the roll runs over 0..18.
	/// </summary>
	public int chanceOfConsumableRuneType = 15;
	public int chanceOfBoatRuneType = 2; 
	public int chanceOfWeaponRuneType = 2;

	/// <summary>
	/// Subtracted from the rarity thresholds in the consumable and health rolls; nothing here
	/// changes it from 0, so those thresholds stay unshifted.
	/// </summary>
	private float magicFindAjustment = 0;
	private PlayerController playerController;

	[Header ("Chance of Rune Quality")]
	public int chanceOfCommonRune = 500;
	public int chanceOfUncommonRune = 300;
	public int chanceOfRareRune = 150;
	public int chanceOfEpicRune = 30;
	public int chanceOfLegendaryRune = 8;

	[Header ("Chance of Health Drops")]
	public GameObject[] commonHealthDrop;
	public GameObject[] uncommonHealthDrop;
	public GameObject[] rareHealthDrop;
	public GameObject[] healthBonus;
	/// <summary>
	/// Percent chance per drop. A roll in [0,100) at or above 100 - 3 = 97 is a health drop, so 3
	/// of the 100 values qualify.
	/// </summary>
	public int chanceOfHealthDrop = 3;
	/// <summary>
	/// Percent chance, within health drops, of healthBonus[0] instead of a pooled health item;
	/// because the test is a strict &gt;, the default of 0 never picks it.
	/// </summary>
	public int chanceOfMaximumHealthIncrease;
	/// <summary>
	/// Exclusive upper bound on the number of credits per credit drop.
	/// </summary>
	public int maxCredits = 3;

	private bool hasBeenOpened = false;

	private bool ascendKey = false;

	private GameObject newKey;
	private Rigidbody2D keyRigidBody2D;

	public Transform miniMapIcon;
	private bool breakMiniMapLoop = false;

	private float iconChangeSpeed = 0.7f;

	private GameObject collidePrefab;

	/// <summary>
	/// Loads the bounce prefab, finds the object named Player, and replaces credits and the drop
	/// pools with resource assets, then sets the rarity weights for the level.
	/// </summary>
	void Start()
	{
		//Transform collision prefab
		collidePrefab = Resources.Load ("Utility/StructureBounce") as GameObject;

		//Load Player
		playerController = GameObject.Find ("Player").GetComponent<PlayerController> ();
		credits = Resources.Load ("Credit") as GameObject;
		PopulateItems ();

		//Scale the legendary chance by the level's legendary drop variation
		chanceOfLegendaryRune = (int)(chanceOfLegendaryRune * (1 + Global.currentLevelData.legendaryRuneDropsVariation / 100));

		//Low Level Areas are unlikely to have rare items
		if(Global.currentLevel == 2)
		{
			chanceOfCommonRune -=50;
		}
		
		// Each level check is independent and applies only its own offsets: on level 3 the common
		// weight becomes 500 - 100 = 400 and the uncommon weight 300 - 20 = 280.
		if(Global.currentLevel == 3)
		{
			chanceOfCommonRune -=100;
			chanceOfUncommonRune -= 20;
		}
		
		if (Global.currentLevel == 4) 
		{
			chanceOfCommonRune -= 150;
			chanceOfUncommonRune -= 40;
			chanceOfRareRune += 5;
		}
		
		else if(Global.currentLevel == 4)
		{
			chanceOfCommonRune-=200;
			chanceOfUncommonRune-=60;
			chanceOfRareRune+=10;
		}
		
		if(Global.currentLevel == 5)
		{
			chanceOfCommonRune-=200;
			chanceOfUncommonRune-=80;
			chanceOfRareRune+=20;
			chanceOfEpicRune+=2;
		}
		
		if(Global.currentLevel == 6)
		{
			chanceOfCommonRune-=200;
			chanceOfUncommonRune-=100;
			chanceOfRareRune+=25;
			chanceOfEpicRune+=4;
		}
		
		if(Global.currentLevel == 7)
		{
			chanceOfCommonRune-=250;
			chanceOfUncommonRune-=120;
			chanceOfRareRune+=30;
			chanceOfEpicRune+=6;
			chanceOfLegendaryRune+=1;
		}
		
		// At level 8 the weights become 200, 150, 190 and 38, plus the scaled legendary weight +
		// 2. The common share drops from 500/988, about 51%, to 200/588, about 34%, when the
		// legendary variation is 0.
		if(Global.currentLevel == 8)
		{
			chanceOfCommonRune-=300;
			chanceOfUncommonRune-=150;
			chanceOfRareRune+=40;
			chanceOfEpicRune+=8;
			chanceOfLegendaryRune+=2;
		}
	}

	/// <summary>
	/// Each 0.1 s wait staggers the spawns over time instead of creating all the items in one
	/// frame.
	/// </summary>
	public IEnumerator RewardItems()
	{
		GameObject newRune;

		// Override path: there are no rolls and no bounce collider, and each prefab is launched
		// toward the player.
		if(overrideItems != null && overrideItems.Length > 0)
		{
			int len = overrideItems.Length;
			for(var i = 0; i < overrideItems.Length ; i++)
			{
				newRune = Instantiate(overrideItems[i], transform.position, transform.rotation) as GameObject;
				
				if(newRune != null)
				{

					// The angle is in radians, so ±3 turns the direction to the player by up to
					// about 172 degrees either way.
					float randomDirection = Random.Range(-3f, 3f);
					Vector2 direction = (Vector2)(playerController.transform.position - transform.position);
					direction = RotateVector(direction, randomDirection);
					float randomForce = Random.Range(150, 300);
					float randomToque = Random.Range(-150, 150);
					
					newRune.GetComponent<Rigidbody2D>().AddForce(direction.normalized * randomForce);
					newRune.GetComponent<Rigidbody2D>().AddTorque(randomForce);
				}
				
				yield return new WaitForSeconds(0.1f);
			}
		}else{
			
			// Float count scaled by the level's item variation percent and truncated by the loop
			// bound. For example, a roll of 0.8 with a variation of 50 gives 0.8 × 1.5 = 1.2,
			// which is one drop.
			float numberOfItemsDropped = Random.Range(0, maxNumberOfItemsDropped);
			numberOfItemsDropped *= 1 + Global.currentLevelData.NumberOfItemsVariation / 100f;
			
			// Declared outside the loop, so on a health iteration it keeps an older value. The
			// credit test also requires aHealthDrop to be false, so that value is not acted on.
			int isCredits = 0;
			
			for(var i = 0; i < (int)numberOfItemsDropped; i++)
			{
				GameObject newCredit = null;
				newRune = null;
				GameObject newHealth = null;
				
				//Determine if we would like to drop a credit
				bool aHealthDrop = false;
				
				//Determine if a health drop should be created
				int isHealth = Random.Range(0,100);
				// With the default chanceOfHealthDrop of 3, only rolls of 97, 98 and 99 give a
				// health drop.
				if(isHealth >= (100-chanceOfHealthDrop))
				{
					//If it is a health drop, which item should we drop
					aHealthDrop = true;
					
					int chanceOfHealthType = Random.Range(0,100);
					
					// Bonus branch: the rarity roll only decides whether to spawn, and all three
					// bands spawn the same healthBonus[0].
					if(chanceOfHealthType > 100-chanceOfMaximumHealthIncrease)
					{
						int randomRuneQuality = Random.Range (0, chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune);
						
						if (randomRuneQuality <= chanceOfCommonRune - magicFindAjustment)
						{							
							newHealth = Instantiate (healthBonus[0], transform.position, transform.rotation) as GameObject;	
						}
						
						else if (randomRuneQuality > chanceOfCommonRune && randomRuneQuality <= chanceOfCommonRune + chanceOfUncommonRune-magicFindAjustment)
						{
							newHealth = Instantiate (healthBonus[0], transform.position, transform.rotation) as GameObject;	
						}
						
						else if (randomRuneQuality-magicFindAjustment > chanceOfCommonRune + chanceOfUncommonRune && randomRuneQuality <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune)
						{						
							newHealth = Instantiate (healthBonus[0], transform.position, transform.rotation) as GameObject;	
						}
						
					}else{
						// The rarity roll uses only the common, uncommon and rare weights. With
						// magicFindAjustment at 0 the three bands cover the whole range: 0..500
						// common, 501..800 uncommon and 801..949 rare with the defaults.
						int randomRuneQuality = Random.Range (0, chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune);
						
						if (randomRuneQuality <= chanceOfCommonRune - magicFindAjustment)
						{
							
							newHealth = Instantiate (commonHealthDrop[Random.Range(0,commonHealthDrop.Length)], transform.position, transform.rotation) as GameObject;	
						}
						
						else if (randomRuneQuality > chanceOfCommonRune && randomRuneQuality <= chanceOfCommonRune + chanceOfUncommonRune-magicFindAjustment)
						{
							newHealth = Instantiate (uncommonHealthDrop [Random.Range (0,uncommonHealthDrop.Length)], transform.position, transform.rotation) as GameObject;	
						}
						
						else if (randomRuneQuality-magicFindAjustment > chanceOfCommonRune + chanceOfUncommonRune && randomRuneQuality <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune)
						{						
							newHealth = Instantiate (rareHealthDrop [Random.Range (0,rareHealthDrop.Length)], transform.position, transform.rotation) as GameObject;	
						}
					}
					
					// Same launch as the other drops, but the health force is an integer from 200
					// to 399.
					float randomDirection = Random.Range(-3f, 3f);
					Vector2 direction = (Vector2)(playerController.transform.position - transform.position);
					direction = RotateVector(direction, randomDirection);
					float randomForce = Random.Range(200, 400);
					
					// The bounce prefab copy is parented to the drop so it moves with it, and it
					// gets a StructureBounce component.
					GameObject newCollider = Instantiate(collidePrefab, newHealth.transform.position, newHealth.transform.rotation) as GameObject;
					newCollider.transform.parent = newHealth.transform;
					
					newHealth.GetComponent<Rigidbody2D>().AddForce(direction.normalized * randomForce);
					newHealth.GetComponent<Rigidbody2D>().AddTorque(randomForce);
					
					newCollider.AddComponent<StructureBounce>();
					
				}else{
					
					// With the defaults, values 0..999 give credits and the remaining
					// chanceOfRunes values, 1000..1009, give a rune.
					isCredits = Random.Range(0, chanceOfCredits + chanceOfRunes);
					aHealthDrop = false;
				}
				
				if(isCredits < chanceOfCredits && aHealthDrop == false)
				{
					// Integer Random.Range excludes its max, so maxCredits 3 gives 1 or 2 credits.
					int numOfExtraCredits = Random.Range(1, maxCredits);
					
					for(var k = 0; k < numOfExtraCredits; k++)
					{	
						newCredit = Instantiate(credits, transform.position, transform.rotation) as GameObject;
						
						float randomDirection = Random.Range(-3f, 3f);
						Vector2 direction = (Vector2)(playerController.transform.position - transform.position);
						direction = RotateVector(direction, randomDirection);
						float randomForce = Random.Range(150, 400);
						
						GameObject newCollider = Instantiate(collidePrefab, newCredit.transform.position, newCredit.transform.rotation) as GameObject;
						newCollider.transform.parent = newCredit.transform;
						
						newCredit.GetComponent<Rigidbody2D>().AddForce(direction.normalized * randomForce);
						newCredit.GetComponent<Rigidbody2D>().AddTorque(randomForce/2);
						
						newCollider.AddComponent<StructureBounce>();
						
						// Pauses 0.1 s after the 6th, 11th and 16th credit, so large batches
						// spread over several frames while smaller ones spawn at once.
						if(k == 5)
						{
							yield return new WaitForSeconds(0.1f);
						}else if(k == 10)
						{
							yield return new WaitForSeconds(0.1f);
						}else if(k == 15)
						{
							yield return new WaitForSeconds(0.1f);
						}
						
					}
					
				}else if(aHealthDrop == false){
					//If we are not dropping a paint bucket then determine which kind of rune to drop. Less boat runes and weapon runes.
					int randomRuneType = Random.Range (0, chanceOfBoatRuneType + chanceOfWeaponRuneType + chanceOfConsumableRuneType);
					// Two independent rolls: the type roll runs over 0..18 and the rarity roll
					// over 0..987 with the defaults.
					int randomRuneQuality = Random.Range (0, chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune + chanceOfLegendaryRune);

					// The type bands use <=, so with defaults 15, 2 and 2 a consumable covers
					// 0..15 (16 values), a boat rune 16..17 and a weapon rune 18.
					if (randomRuneType <= chanceOfConsumableRuneType)
					{	
						//The randomRuneQuality will determine what rarity it will be.
						if (randomRuneQuality <= chanceOfCommonRune - magicFindAjustment)
						{
							int newCommonConsumable = Random.Range (0, commonConsumables.Length);
							
							newRune = Instantiate (commonConsumables[newCommonConsumable], transform.position, transform.rotation) as GameObject;
						}
						
						else if (randomRuneQuality > chanceOfCommonRune && randomRuneQuality <= chanceOfCommonRune + chanceOfUncommonRune-magicFindAjustment)
						{
							int newUncommonConsumable = Random.Range (0, uncommonConsumables.Length);
							
							newRune = Instantiate (uncommonConsumables[newUncommonConsumable], transform.position, transform.rotation) as GameObject;
						}
						
						else if (randomRuneQuality-magicFindAjustment > chanceOfCommonRune + chanceOfUncommonRune && randomRuneQuality <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune)
						{						
							int newRareConsumable = Random.Range (0, rareConsumables.Length);
							
							newRune = Instantiate (rareConsumables[newRareConsumable], transform.position, transform.rotation) as GameObject;
						}
						
						else if (randomRuneQuality-magicFindAjustment > chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune && randomRuneQuality <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune)
						{						
							int newEpicConsumable = Random.Range (0, epicConsumables.Length);
							
							newRune = Instantiate (epicConsumables[newEpicConsumable], transform.position, transform.rotation) as GameObject;
						}
						
						else if (randomRuneQuality > chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune && randomRuneQuality <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune + chanceOfLegendaryRune)
						{						
							int newLegendaryConsumable = Random.Range (0, legendaryConsumables.Length);
							
							newRune = Instantiate (legendaryConsumables[newLegendaryConsumable], transform.position, transform.rotation) as GameObject;
						}
						
					}else if (randomRuneType > chanceOfConsumableRuneType && randomRuneType <= chanceOfConsumableRuneType + chanceOfBoatRuneType)
					{	
						// Boat and weapon rolls ignore magicFindAjustment. With the defaults the
						// bands are common 0..500, uncommon 501..800, rare 801..950, epic 951..980
						// and legendary 981..987.
						if (randomRuneQuality <= chanceOfCommonRune)
						{
							int newCommonBoatRune = Random.Range (0, commonBoatRune.Length);
							
							newRune = Instantiate (commonBoatRune[newCommonBoatRune], transform.position, transform.rotation) as GameObject;
							
							Debug.Log ("common");
						}
						
						else if (randomRuneQuality > chanceOfCommonRune && randomRuneQuality <= chanceOfCommonRune + chanceOfUncommonRune)
						{
							int newUncommonBoatRune = Random.Range (0, uncommonBoatRune.Length);
							
							newRune = Instantiate (uncommonBoatRune[newUncommonBoatRune], transform.position, transform.rotation) as GameObject;
							
							Debug.Log ("uncommon");
						}
						
						else if (randomRuneQuality > chanceOfCommonRune + chanceOfUncommonRune && randomRuneQuality <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune)
						{
							
							int newRareBoatRune = Random.Range (0, rareBoatRune.Length);
							
							newRune = Instantiate (rareBoatRune[newRareBoatRune], transform.position, transform.rotation) as GameObject;
							
							Debug.Log ("rare");
						}
						
						else if (randomRuneQuality > chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune && randomRuneQuality <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune)
						{	
							int newEpicBoatRune = Random.Range (0, epicBoatRune.Length);
							
							newRune = Instantiate (epicBoatRune[newEpicBoatRune], transform.position, transform.rotation) as GameObject;
							
							Debug.Log ("epic");
						}
						
						else if (randomRuneQuality > chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune && randomRuneQuality <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune + chanceOfLegendaryRune)
						{	
							int newLegendaryBoatRune = Random.Range (0, legendaryBoatRune.Length);
							
							newRune =  Instantiate (legendaryBoatRune[newLegendaryBoatRune], transform.position, transform.rotation) as GameObject;
							
							Debug.Log ("legendary");
						}
						
					}else if (randomRuneType > chanceOfConsumableRuneType + chanceOfBoatRuneType)
					{
						
						if (randomRuneQuality <= chanceOfCommonRune)
						{
							int newCommonWeaponRune = Random.Range (0, commonWeaponRune.Length);
							
							newRune = Instantiate (commonWeaponRune[newCommonWeaponRune], transform.position, transform.rotation) as GameObject;	
						}
						
						else if (randomRuneQuality > chanceOfCommonRune && randomRuneQuality <= chanceOfCommonRune + chanceOfUncommonRune)
						{
							int newUnCommonWeaponRune = Random.Range (0, uncommonWeaponRune.Length);
							newRune = Instantiate (uncommonWeaponRune[newUnCommonWeaponRune], transform.position, transform.rotation) as GameObject;	
						}
						
						else if (randomRuneQuality > chanceOfCommonRune + chanceOfUncommonRune && randomRuneQuality <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune)
						{	
							int newRareWeaponRune = Random.Range (0, rareWeaponRune.Length);
							
							newRune = Instantiate (rareWeaponRune[newRareWeaponRune], transform.position, transform.rotation) as GameObject;	
						}
						
						else if (randomRuneQuality > chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune && randomRuneQuality <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune)
						{	
							int newEpicWeaponRune = Random.Range (0, epicWeaponRune.Length);
							
							newRune = Instantiate (epicWeaponRune[newEpicWeaponRune], transform.position, transform.rotation) as GameObject;	
						}
						
						else if (randomRuneQuality > chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune && randomRuneQuality <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune + chanceOfLegendaryRune)
						{	
							int newLegendaryWeaponRune = Random.Range (0, legendaryWeaponRune.Length);
							
							newRune = Instantiate (legendaryWeaponRune[newLegendaryWeaponRune], transform.position, transform.rotation) as GameObject;	
						}	
					}
					
					// newRune stays null when no rarity band matched, and then nothing is
					// launched.
					if(newRune != null)
					{
						float randomDirection = Random.Range(-3f, 3f);
						Vector2 direction = (Vector2)(playerController.transform.position - transform.position);
						direction = RotateVector(direction, randomDirection);
						// Integer overload of Random.Range, so the force is a whole number from
						// 150 to 599, wider than the range used for credits.
						float randomForce = Random.Range(150, 600);
						float randomToque = Random.Range(-150, 150);
						
						GameObject newCollider = Instantiate(collidePrefab, newRune.transform.position, newRune.transform.rotation) as GameObject;
						newCollider.transform.parent = newRune.transform;
						
						newRune.GetComponent<Rigidbody2D>().AddForce(direction.normalized * randomForce);
						newRune.GetComponent<Rigidbody2D>().AddTorque(randomForce);
						
						newCollider.AddComponent<StructureBounce>();
					}
				}
				
				// Waits after every drop, so n drops take at least n × 0.1 s.
				yield return new WaitForSeconds(0.1f);
			}
		}
	}
	
	/// <summary>
	/// Assigns the array references from the TreasureChestOpen component on the ItemPrefab/Chest
	/// resource; healthBonus is not assigned here and keeps its Inspector value.
	/// </summary>
	private void PopulateItems()
	{
		var chest = (GameObject)Resources.Load("ItemPrefab/Chest");
		TreasureChestOpen treasureChest = chest.GetComponent<TreasureChestOpen>();
		
		commonConsumables = treasureChest.commonConsumables;
		uncommonConsumables = treasureChest.uncommonConsumables;
		rareConsumables = treasureChest.rareConsumables;
		epicConsumables = treasureChest.epicConsumables;
		legendaryConsumables = treasureChest.legendaryConsumables;
		
		commonBoatRune = treasureChest.commonBoatRune;
		uncommonBoatRune = treasureChest.uncommonBoatRune;
		rareBoatRune = treasureChest.rareBoatRune;
		epicBoatRune = treasureChest.epicBoatRune;
		legendaryBoatRune = treasureChest.legendaryBoatRune;
		
		commonWeaponRune = treasureChest.commonWeaponRune;
		uncommonWeaponRune = treasureChest.uncommonWeaponRune;
		rareWeaponRune = treasureChest.rareWeaponRune;
		epicWeaponRune = treasureChest.epicWeaponRune;
		legendaryWeaponRune = treasureChest.legendaryWeaponRune;
		
		commonHealthDrop = treasureChest.commonHealthDrop;
		uncommonHealthDrop = treasureChest.uncommonHealthDrop;
		rareHealthDrop = treasureChest.rareHealthDrop;
	}
	
	/// <summary>
	/// 2D rotation matrix turning v counterclockwise by the given radians; for example, (1,0)
	/// rotated by π/2 gives about (0,1).
	/// </summary>
	private Vector2 RotateVector(Vector2 v, float radians)
	{
		float ca = Mathf.Cos(radians);
		float sa = Mathf.Sin(radians);
		return new Vector2(ca*v.x - sa*v.y, sa*v.x + ca*v.y);
	}

}
