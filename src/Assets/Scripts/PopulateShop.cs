using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills the shop slots with random rune prefabs when the scene starts. Each slot gets one item, a
/// rounded random cost and the 'Full' tag.
/// </summary>
public class PopulateShop : MonoBehaviour {

	float biomeLevel;

	//this sets the number of items that will drop when you enter the shop
	int numberOfItemsDropped = 6;

	//these values represent an individual rune type's weight when it comes to being selected to be randomized
	public int chanceOfConsumableRuneType = 6;
	/// <summary>
	/// With the defaults the type roll runs from 0 to 9: 0-5 picks consumable, 6-7 boat and 8-9
	/// weapon, so roughly 60/20/20 percent. The order of the checks in OnOpen must match the order
	/// of these weights.
	/// </summary>
	public int chanceOfBoatRuneType = 2;
	public int chanceOfWeaponRuneType = 2;

	/// <summary>
	/// The shop fills the first numberOfItemsDropped (6) entries, so the array needs at least that
	/// many slots. Each slot needs a Text component on child 0 to show the cost.
	/// </summary>
	[Header("Main Variables")]
	//this is used to position the slots on the screen
	public RectTransform[] slotPositions;

	/// <summary>
	/// Each rarity array needs at least one prefab for every type that can roll it. Random.Range(0,
	/// 0) returns 0, and indexing an empty array then throws.
	/// </summary>
	[Header("Consumables Variables")]
	//Below are the consumables separated off by their rarity
	public GameObject[] commonConsumables;
	public GameObject[] uncommonConsumables;
	public GameObject[] rareConsumables;
	public GameObject[] epicConsumables;
	public GameObject[] legendaryConsumables;

	[Header("Boat Rune Variables")]
	//Below are the boat runes separated off by their rarity
	public GameObject[] commonBoatRune;
	public GameObject[] uncommonBoatRune;
	public GameObject[] rareBoatRune;
	public GameObject[] epicBoatRune;
	public GameObject[] legendaryBoatRune;

	[Header("Weapon Rune Variables")]
	//Below are the weapon runes separated off by their rarity
	public GameObject[] commonWeaponRune;
	public GameObject[] uncommonWeaponRune;
	public GameObject[] rareWeaponRune;
	public GameObject[] epicWeaponRune;
	public GameObject[] legendaryWeaponRune;

	[Header("Chance of Rune Quality")]
	//this value represents an individual rune's weight when it comes to dropping from the specified biome level
	public int chanceOfCommonRune = 400;
	/// <summary>
	/// The rarity weights are compared as running totals. With the defaults the roll is 0 to 999,
	/// and the tiers end at 400, 700, 900, 990 and 1000, so legendary comes up about once in a
	/// hundred rolls. Changing one weight moves every tier above it.
	/// </summary>
	public int chanceOfUncommonRune = 300;
	public int chanceOfRareRune = 200;
	public int chanceOfEpicRune = 90;
	public int chanceOfLegendaryRune = 10;

	/// <summary>
	/// This value is subtracted from the consumable thresholds only; boat and weapon rolls ignore
	/// it. At its default of zero the consumable tiers match the other two types.
	/// </summary>
	float magicFindAjustment;

	//so that the shop wont populate itself multiple times in one visit
	bool hasBeenOpened;

	Inventory inventoryScript;
	public Transform shopWrapper;

	// Use this for initialization
	void Start () {
		// This needs an active object named exactly "MapCanvas" with an Inventory component. If
		// either is missing, this line throws and the shop stays empty.
		inventoryScript = GameObject.Find("MapCanvas").GetComponent<Inventory>();
		// The same array reference is handed over, so Inventory and this script see the same slot
		// transforms.
		inventoryScript.shopArray = slotPositions; 

		// Running from Start fills the shop once, when the component first becomes active.
		OnOpen();
	}
	
	/// <summary>
	/// For each slot this makes three separate rolls: the rune type by weight, the rarity by
	/// weight, then a uniform pick inside that rarity's array. Every prefab needs a RectTransform
	/// and a BasePickup. Each item's shopPosition is set to its slot index, so the index links the
	/// item back to its slot.
	/// </summary>
	void OnOpen () {
		//runs this code numberOfItemsDropped times
		for(int i = 0; i < numberOfItemsDropped; i++) {
			GameObject itemInSlot = null;

			//this randomizes the rune type between consumable runes, boat runes and weapon runes
			int randomRuneTypeChance = Random.Range(0, chanceOfBoatRuneType + chanceOfWeaponRuneType + chanceOfConsumableRuneType);

			//this picks the rune type by its weight: consumables (0), boat runes (1) or weapon runes (2)
			int randomRuneType = randomRuneTypeChance < chanceOfConsumableRuneType ? 0 : (randomRuneTypeChance < chanceOfConsumableRuneType + chanceOfBoatRuneType ? 1 : 2);

			//this randomizes the quality of the card that will be dropped in that slot wither common through to legendary
			int randomRuneValue = Random.Range(0, chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune + chanceOfLegendaryRune);

			//if the random rune type was = to 0 (consumable)
			if(randomRuneType == 0) {

				//if the random number chance drops it between the common rune chance values
				if(randomRuneValue <= chanceOfCommonRune - magicFindAjustment) {

					//this randomizes the actual rune that will be selected
					int consumableRuneSelector = Random.Range(0, commonConsumables.Length);

					//this creates the actual object
					itemInSlot = Instantiate(commonConsumables[consumableRuneSelector], slotPositions[i].position, this.transform.rotation) as GameObject;

				//if the random number chance drops it between the uncommon rune chance values
				} else if(randomRuneValue > chanceOfCommonRune && randomRuneValue <= chanceOfCommonRune + chanceOfUncommonRune - magicFindAjustment) {

					//this randomizes the actual rune that will be selected
					int consumableRuneSelector = Random.Range(0, uncommonConsumables.Length);

					//this creates the actual object
					itemInSlot = Instantiate(uncommonConsumables[consumableRuneSelector], slotPositions[i].position, this.transform.rotation) as GameObject;

				//if the random number chance drops it between the rare rune chance values
				} else if(randomRuneValue - magicFindAjustment > chanceOfCommonRune + chanceOfUncommonRune && randomRuneValue <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune) {

					//this randomizes the actual rune that will be selected
					int consumableRuneSelector = Random.Range(0, rareConsumables.Length);

					//this creates the actual object
					itemInSlot = Instantiate(rareConsumables[consumableRuneSelector], slotPositions[i].position, this.transform.rotation) as GameObject;

				//if the random number chance drops it between the epic rune chance values
				} else if(randomRuneValue - magicFindAjustment > chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune && randomRuneValue <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune) {

					//this randomizes the actual rune that will be selected
					int consumableRuneSelector = Random.Range(0, epicConsumables.Length);

					//this creates the actual object
					itemInSlot = Instantiate(epicConsumables[consumableRuneSelector], slotPositions[i].position, this.transform.rotation) as GameObject;

				//if the random number chance drops it between the legendary rune chance values
				} else if(randomRuneValue > chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune && randomRuneValue <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune + chanceOfLegendaryRune) {

					//this randomizes the actual rune that will be selected
					int consumableRuneSelector = Random.Range(0, legendaryConsumables.Length);

					//this creates the actual object
					itemInSlot = Instantiate(legendaryConsumables[consumableRuneSelector], slotPositions[i].position, this.transform.rotation) as GameObject;

				}
				
			}
			
				//if the random rune type was = to 1 (boat rune)
				if(randomRuneType == 1) {

					//this randomizes the rarity of the actual boat rune to be instantiated
					if(randomRuneValue <= chanceOfCommonRune) {

						//this randomizes the actual rune that will be selected
						int boatRuneSelector = Random.Range(0, commonBoatRune.Length);

						//this creates the actual object
						itemInSlot = Instantiate(commonBoatRune[boatRuneSelector], slotPositions[i].position, this.transform.rotation) as GameObject;

					} else if(randomRuneValue > chanceOfCommonRune && randomRuneValue <= chanceOfCommonRune + chanceOfUncommonRune) {

						//this randomizes the actual rune that will be selected
						int boatRuneSelector = Random.Range(0, uncommonBoatRune.Length);

						//this creates the actual object
						itemInSlot = Instantiate(uncommonBoatRune[boatRuneSelector], slotPositions[i].position, this.transform.rotation) as GameObject;

					} else if(randomRuneValue > chanceOfCommonRune + chanceOfUncommonRune && randomRuneValue <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune) {

						//this randomizes the actual rune that will be selected
						int boatRuneSelector = Random.Range(0, rareBoatRune.Length);

						//this creates the actual object
						itemInSlot = Instantiate(rareBoatRune[boatRuneSelector], slotPositions[i].position, this.transform.rotation) as GameObject;

					} else if(randomRuneValue > chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune && randomRuneValue <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune) {

						//this randomizes the actual rune that will be selected
						int boatRuneSelector = Random.Range(0, epicBoatRune.Length);

						//this creates the actual object
						itemInSlot = Instantiate(epicBoatRune[boatRuneSelector], slotPositions[i].position, this.transform.rotation) as GameObject;

					} else if(randomRuneValue > chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune && randomRuneValue <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune + chanceOfLegendaryRune) {

						//this randomizes the actual rune that will be selected
						int boatRuneSelector = Random.Range(0, legendaryBoatRune.Length);

						//this creates the actual object
						itemInSlot = Instantiate(legendaryBoatRune[boatRuneSelector], slotPositions[i].position, this.transform.rotation) as GameObject;

					}

				}

				
				//if the random rune type was = to 2 (weapon rune)
				if(randomRuneType == 2) {

					//this randomizes the rarity of the actual weapon rune to be instantiated
					if(randomRuneValue <= chanceOfCommonRune) {

						//this randomizes the actual rune that will be selected
						int weaponRuneSelector = Random.Range(0, commonWeaponRune.Length);

						//this creates the actual object
						itemInSlot = Instantiate(commonWeaponRune[weaponRuneSelector], slotPositions[i].position, this.transform.rotation) as GameObject;

					} else if(randomRuneValue > chanceOfCommonRune && randomRuneValue <= chanceOfCommonRune + chanceOfUncommonRune) {

						//this randomizes the actual rune that will be selected
						int weaponRuneSelector = Random.Range(0, uncommonWeaponRune.Length);

						//this creates the actual object
						itemInSlot = Instantiate(uncommonWeaponRune[weaponRuneSelector], slotPositions[i].position, this.transform.rotation) as GameObject;

					} else if(randomRuneValue > chanceOfCommonRune + chanceOfUncommonRune && randomRuneValue <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune) {

						//this randomizes the actual rune that will be selected
						int weaponRuneSelector = Random.Range(0, rareWeaponRune.Length);

						//this creates the actual object
						itemInSlot = Instantiate(rareWeaponRune[weaponRuneSelector], slotPositions[i].position, this.transform.rotation) as GameObject;

					} else if(randomRuneValue > chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune && randomRuneValue <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune) {

						//this randomizes the actual rune that will be selected
						int weaponRuneSelector = Random.Range(0, epicWeaponRune.Length);

						//this creates the actual object
						itemInSlot = Instantiate(epicWeaponRune[weaponRuneSelector], slotPositions[i].position, this.transform.rotation) as GameObject;

					} else if(randomRuneValue > chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune && randomRuneValue <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune + chanceOfLegendaryRune) {

						//this randomizes the actual rune that will be selected
						int weaponRuneSelector = Random.Range(0, legendaryWeaponRune.Length);

						//this creates the actual object
						itemInSlot = Instantiate(legendaryWeaponRune[weaponRuneSelector], slotPositions[i].position, this.transform.rotation) as GameObject;

					}

				}

			//this parents the created object to the current slot position
			itemInSlot.transform.parent = slotPositions[i].transform;

			//this adds a 'ShopItem' tag to the dropped object
			MultiTagsHelperMethods.AddTag(itemInSlot,"ShopItem");

			//this rescales the rune by a value of 0.6 on all axes
			itemInSlot.GetComponent<RectTransform>().localScale = new Vector3(0.6f, 0.6f, 0.6f);

			//this randomizes the cost of each item from 50 - 150 limited to floats ending in .000
			itemInSlot.GetComponent<BasePickup>().cost = Mathf.Round(Random.Range(50f,150f));

			//this displays the cost on the UI text
			slotPositions[i].GetChild(0).GetComponent<Text>().text = itemInSlot.GetComponent<BasePickup>().cost.ToString();

			//this sets the shopPosition in the runes script
			itemInSlot.GetComponent<BasePickup>().shopPosition = i;

			//this adds the 'Full' tag when the object drops in the shop area
			MultiTagsHelperMethods.AddTag(slotPositions[i].gameObject,"Full");
		}   
	}

	/// <summary>
	/// This is the standard 2D rotation, counterclockwise by the angle in radians. It keeps the
	/// vector's length. For example, (1, 0) rotated by pi/2 gives (0, 1), give or take float
	/// rounding.
	/// </summary>
	Vector2 RotateVector(Vector2 v, float radians) {
	   return new Vector2
	   {
	      x = v.x * Mathf.Cos(radians) - v.y * Mathf.Sin(radians),
	      y = v.x * Mathf.Sin(radians) + v.y * Mathf.Cos(radians)
	   };
	}
}
