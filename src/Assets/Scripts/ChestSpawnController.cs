/*
 * Spawns a random number of chest prefabs once, six seconds after this object starts. Start picks
 * the count and scales it by the current level's chest density variation. Update waits out the
 * timer, places chests at randomly chosen unused locations, then sets a flag so spawning never
 * happens again.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChestSpawnController : MonoBehaviour {
	private bool[] chestSpawns;
	private float lifeTimer;
	private bool hasSpawnedChest;
	
	public List<Transform> chestSpawnLocations = new List<Transform>();
	
	public int minNumberOfChests = 3;
	public int maxNumberOfChests = 6;
	public float numberOfChests = 3;
	public bool isDesert;
	
	public GameObject chest;
	
	// Use this for initialization
	void Start () 
	{
		// The int overload of Random.Range excludes the max, so the defaults give 3 to 5. A
		// variation of 50 then turns 4 into 4 * 1.5 = 6.
		numberOfChests = Random.Range(minNumberOfChests,maxNumberOfChests);
		numberOfChests*= 1+Global.currentLevelData.ChestsDensityVariation/100f;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(lifeTimer <= 6)
		{
			lifeTimer += Time.deltaTime;
		}
		else if (lifeTimer >= 6 && hasSpawnedChest == false)
		{
			// Nulls are pruned before the occupancy array is sized, so its indices line up with
			// the remaining locations.
			chestSpawnLocations.RemoveAll(location => location == null);
			chestSpawns = new bool[chestSpawnLocations.Count];
			// Capping at the location count keeps the retry loop finite, because enough unused
			// slots always remain for the chests still to place.
			for(int i = 0; i < Mathf.Min((int)numberOfChests, chestSpawnLocations.Count); i++)
			{
				int rand = Random.Range(0, chestSpawnLocations.Count);
				if (chestSpawns[rand] == false && chestSpawnLocations[rand] != null)
				{
					GameObject initChest = Instantiate(chest,chestSpawnLocations[rand].position,chestSpawnLocations[rand].rotation) as GameObject;
					chestSpawns[rand] = true;
					initChest.transform.parent = chestSpawnLocations[rand].transform;
					if(isDesert)
					{
						initChest.transform.localEulerAngles = new Vector3(0,0,initChest.transform.localEulerAngles.z-120);
					}
				}
				else
				{
					// When the slot is already taken, this iteration is repeated with a new random
					// index.
					i--;
				}
			}
			hasSpawnedChest = true;
		}
	}
}
