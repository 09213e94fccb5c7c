using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Places a ring of zones around this object on Start. It fills a zone with enemies when asked,
/// leaving them hidden and inert until the player enters that zone.
/// </summary>
public class EnemySpawnController : MonoBehaviour
{
    MusicController musicController;

    /// <summary>
    /// Every scheme picker indexes 0..8, so all nine slots must be filled.
    /// </summary>
    public GameObject[] enemyTypes = new GameObject[9];

    private int numEnemiesToSpawn;
	private float curSpawnWeight;
	/// <summary>
	/// This caps the summed FishSpawner.spawnWeight per zone. An enemy that would exceed the cap is
	/// skipped, but later lighter ones may still fit.
	/// </summary>
	public float maxSpawnWeight = 16f;

    public float maxSpawnSize = 0.7f;
    public float minSpawnsize = 1.3f;
    public float tintIntensity = 1.24f;
    public float innerNodeSpacing;
    public Transform centerPoint;

	private Transform numberOfSpawnZones;
    //the prefab that represents a spot the player can travel to
    public GameObject spawnZone;
    public int numberOfZones = 0;

    void Start()
    {
        this.gameObject.name = "EnemySpawnController";
        curSpawnWeight = 0;
		SpawnZones();

        // Zones created by SpawnZones call spawnEnemiesAtZone only after their 5 s delay, and this
        // is assigned by then.
        musicController = GameObject.Find("BiomeController").GetComponent<MusicController>();
    }
    void Update()
    {

    }

    public void TurnOffMiniMapIcons()
    {
        // FindObjectsOfType returns only active objects, so icons that are already hidden are not
        // touched.
        ClampMiniMap[] icons = FindObjectsOfType<ClampMiniMap>();
        for (int i = 0; i < icons.Length; i++)
            icons[i].gameObject.SetActive(false);
    }
    // chooses a random location off the centerpoint within a specific range and
    //spawns an object at that specific location
    void SpawnZones()
    {
        for (int i = 0; i < numberOfZones; i++)
        {
            //Instantiate at a random location
            GameObject temp = Instantiate(spawnZone, Vector3.zero, Quaternion.identity) as GameObject;
            //this moves the doors away from the center to create a ring around the center
            float angle;
            Vector2 pos;
            bool isSpaced;
            // Allows at most 20 placement tries. After that the zone stays at its last position
            // even if it is too close to another.
            int index = 20;
            do
            {

                // Detaching first makes the position below a plain offset. Reparenting with
                // worldPositionStays false keeps it as the local position, so the ring is centred
                // on this controller.
                temp.transform.SetParent(null, false);
                angle = Random.Range(0f, Mathf.PI * 2);
                pos = new Vector2(Mathf.Sin(angle), Mathf.Cos(angle));
                //sets the range of where the zones can spawn
                pos *= Random.Range(40, 75);
                temp.transform.position = pos;
                //parents the zone to the controller to improve organization
                temp.transform.SetParent(this.transform, false);
                isSpaced = CheckIfNodeIsSpaced(temp);
                index--;
                

            } while (!isSpaced && index > 0);
        }
    }
    //chooses the enemies to spawn and picks the enemy types
    public void spawnEnemiesAtZone(int zoneID)
    {
        // zoneID is a sibling index, so this object's children must be only the zones, kept in
        // creation order.
        GameObject spawnZone = transform.GetChild(zoneID).gameObject;
        // The zone's own child count sets the enemy count. It must be set before GetEnemies, which
        // sizes its list from it.
        numEnemiesToSpawn = spawnZone.transform.childCount;
        List<GameObject> enemyTypesForFight = GetEnemies();
        for (int i = 0; i < numEnemiesToSpawn; i++)
        {
            // Each zone needs a child named CenterPoint.
            centerPoint = spawnZone.transform.Find("CenterPoint").transform;
            float enemySpawnWeight = enemyTypesForFight[i].GetComponent<FishSpawner>().spawnWeight;
            if ((enemySpawnWeight + curSpawnWeight) <= maxSpawnWeight)
            {
                //this sets the random position for each fish to move around the node
                float angle = Random.value * 2f * Mathf.PI;
                Vector3 direction = new Vector2(Mathf.Sin(angle), Mathf.Cos(angle));
                // Int range, so enemies scatter 0..11 units from the centre, flattened to z = 0.
                Vector3 location = centerPoint.position + direction * Random.Range(0, 12);
                location.z = 0;
                GameObject temp = Instantiate(enemyTypesForFight[i], location, Quaternion.identity) as GameObject;
                temp.GetComponent<FishSpawner>().centerPoint = centerPoint;
                spawnZone.GetComponent<EnemySpawnZone>().fishTransform.Add(temp.transform);
                // fishTransform and fishOn are parallel lists appended together. Each fish starts
                // marked off.
                spawnZone.GetComponent<EnemySpawnZone>().fishOn.Add(false);
				// make it so the enemies are in not in the scene until the player has entered the node
				temp.GetComponent<FishSpawner> ().childFish.SetActive (true);
				SpriteRenderer[] enemySprites = temp.GetComponentsInChildren<SpriteRenderer>();

				for (int sprite = 0; sprite < enemySprites.Length; sprite++)
					enemySprites[sprite].enabled = false;
				

				spawnZone.GetComponent<EnemySpawnZone>().enemyDictSprite.Add (temp.transform, enemySprites);

				Collider2D[] enemyColl = temp.GetComponentsInChildren<Collider2D> ();

				for (int coll = 0; coll < enemyColl.Length; coll++)
					enemyColl[coll].enabled = false;

				spawnZone.GetComponent<EnemySpawnZone> ().enemyDictCollider.Add (temp.transform, enemyColl);
				// and also stop the fish's path finding to save on computation
				temp.GetComponent<FishSpawner> ().childFish.GetComponent<BasePathFindingAI> ().enabled = false;


                ScaleEnemy(temp);
                TintEnemy(temp);

				curSpawnWeight += enemySpawnWeight;
                musicController.baseAI.Add(temp.GetComponent<FishSpawner>().childFish.GetComponent<BasePathFindingAI>()); 
			}
			
		}
        // Resets so the next zone starts with the full weight budget.
        curSpawnWeight = 0;
    }
    // chooses the nodes when the game first loads
    bool CheckIfNodeIsSpaced(GameObject temp)
    {
        // The new zone is itself among the children, which is why the Equals check skips it.
        EnemySpawnZone[] enemySpawnZones = transform.GetComponentsInChildren<EnemySpawnZone>();
        for (int i = 0; i < enemySpawnZones.Length; i++)
        {
            //checks to see if the node is an existing node
            if (!enemySpawnZones[i].gameObject.Equals(temp))
            {
                Vector3 newZonePosition = temp.transform.position;
                Vector3 otherZonePosition = enemySpawnZones[i].gameObject.transform.position;
                //Checks to see if it's too close to an existing node
                float distance = Vector3.Distance(newZonePosition, otherZonePosition);
                if (distance < innerNodeSpacing)
                {
                    return false;
                }
            }
        }
        return true;
    }

    // chooses the color scheme that the fish will be based on
    #region EnemyColorSchemes

    List<GameObject> GetEnemies(int scheme = 0)
    {
        // 0 means "pick at random", so monochromatic cannot be requested explicitly. The roll is
        // 0..4.
        if (scheme == 0)
            scheme = Random.Range(0, 5);

        switch (scheme)
        {
            case 0:
                return GetMonochromaticEnemies();
            case 1:
                return GetAnalogousEnemies();
            case 2:
                return GetComplimentaryEnemies();
            case 3:
                return GetSplitComplimentaryEnemies();
            case 4:
                return GetRandomEnemies();
            default:
                break;
        }
        // Only a scheme outside 0..4 reaches this and returns null.
        return null;
    }
    //picks a random fish type
    List<GameObject> GetMonochromaticEnemies()
    {
        List<GameObject> toBeReturned = new List<GameObject>();
        int baseFish = Random.Range(0, 9);
        GameObject temp = enemyTypes[baseFish];
        for (int i = 0; i < numEnemiesToSpawn; i++)
        {
            toBeReturned.Add(temp);
        }
        return toBeReturned;
    }
    //picks a random analaogous color scheme based off the color wheel
    List<GameObject> GetAnalogousEnemies()
    {
        List<GameObject> toBeReturned = new List<GameObject>();
        // Indices 0, 3 and 6 start groups of three. The loop cycles inside one group; for example,
        // a start of 3 gives 3, 4, 5, 3, 4, ...
        int[] starterSets = new int[] { 0, 3, 6 };

        int baseFish = starterSets[Random.Range(0, 3)];
        GameObject temp;
        for (int i = 0; i < numEnemiesToSpawn; i++)
        {
            temp = enemyTypes[baseFish];
            toBeReturned.Add(temp);

            baseFish++;
            if (baseFish % 3 == 0)
                baseFish -= 3;
        }
        return toBeReturned;
    }
    //picks a random complimentary color scheme based off the color wheel
    //uses the modulus for true hue values, since the actual hue is not linear
    List<GameObject> GetComplimentaryEnemies()
    {
        List<GameObject> toBeReturned = new List<GameObject>();
        int baseFish = Random.Range(0, 9);
        int direction = Random.Range(0, 2);
        // Alternates the base type with the type four steps away on a wheel of nine. For example,
        // base 7 with +4 pairs with mod(11, 9) = 2.
        int offset = (direction == 0) ? 4 : -4;
        GameObject temp;

        for (int i = 0; i < numEnemiesToSpawn; i++)
        {
            if (i % 2 == 0)
                temp = enemyTypes[baseFish];
            else
                temp = enemyTypes[mod(baseFish + offset,9)];
            toBeReturned.Add(temp);
        }
        return toBeReturned;
    }
    //picks a random split complimentary color scheme based off the color wheel
    //uses the modulus for true hue values, since the actual hue is not linear
    List<GameObject> GetSplitComplimentaryEnemies()
    {

        List<GameObject> toBeReturned = new List<GameObject>();
        int baseFish = Random.Range(0,9);

        int counter = 0;
        GameObject temp;
        for (int i = 0; i < numEnemiesToSpawn; i++)
        {
            switch (counter)
            {
                case 0:
                    temp = enemyTypes[baseFish];
                    break;
                case 1:
                    // Cycles base, base-3, base+3. For example, base 1 gives 1, 7, 4, 1, ...
                    temp = enemyTypes[mod(baseFish - 3,9)];
                    break;
                case 2:
                    temp = enemyTypes[mod(baseFish + 3,9)];
                    break;
                default:
                    return null;
            }
            counter++;
            if (counter == 3)
                counter = 0;
            toBeReturned.Add(temp);
        }
        
        return toBeReturned;
    }
    //pick 3 random types
    List<GameObject> GetRandomEnemies()
    {
        int rand;
        GameObject temp;
        List<GameObject> toBeReturned = new List<GameObject>();
        for (int i = 0; i < numEnemiesToSpawn; i++)
        {
            rand = Random.Range(0, 9);
            temp = enemyTypes[rand];
            toBeReturned.Add(temp);
        }
            return toBeReturned;
    }
    #endregion


    //converts negative numbers to positive equivalent
    int mod(int a, int b)
    {
        // C# % keeps the sign of the dividend, so this folds negatives into 0..b-1. For example,
        // mod(-2, 9) = 7.
        return ((a % b) + b) % b;
    }
    //picks a random size for the enemies in the group
    void ScaleEnemy(GameObject enemy)
    {
        // The fields are named the other way round (max 0.7, min 1.3). Random.Range swaps reversed
        // bounds, so sizes fall in 0.7..1.3.
        float size = Random.Range(minSpawnsize, maxSpawnSize);
        enemy.transform.localScale = new Vector3(size, size, 1);
    }
    //picks a random neon color for the group to have
    void TintEnemy(GameObject enemy)
    {
        // Called once per enemy, so each fish gets its own colour.
        Color tempColor = GetRandomColor();
        SpriteRenderer[] spriteRend = enemy.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0, l = spriteRend.Length; i < l; i++)
        {
            spriteRend[i].color = tempColor;
        }
    }
    //finds a random primary color and adds the neon value to it
    Color GetRandomColor()
    {
        Color tempColor;
        // Yields 1..4, so white is never picked.
        int colorChoice = Random.Range(1, 5);
        switch (colorChoice)
        {
            case 1:
                tempColor = Color.blue;
                break;
            case 2:
                tempColor = Color.red;
                break;
            case 3:
                tempColor = Color.green;
                break;
            case 4:
                tempColor = Color.yellow;
                break;
            default:
                tempColor = Color.white;
                break;
        }
        // Color.white / 1.24 adds about 0.806 to every channel including alpha. For example, blue
        // becomes (0.81, 0.81, 1.81, 1.81), which is not clamped here.
        return tempColor + (Color.white / tintIntensity);
    }
}
