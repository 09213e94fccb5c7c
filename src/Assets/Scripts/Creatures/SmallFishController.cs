/*
 * Spawns numSmallFish copies of the smallFish prefab at start, then gives each one the shared
 * family list, this controller and the Enemies object as parent.
 */
using UnityEngine;
using System.Collections.Generic;

public class SmallFishController : MonoBehaviour {

    public GameObject smallFish;
    public int numSmallFish;

    private List<GameObject> family = new List<GameObject>();

    // Spawn a striking amount of small fish
    void Start () {

            for (int i = 0; i < numSmallFish; i++) {

                    family.Add(Instantiate(smallFish, transform.position + (Vector3.one * 5 * Random.value), Quaternion.identity) as GameObject);
            }

            // Linking runs only after all spawning, so every fish gets the same complete list
            // object.
            foreach (GameObject fish in family) {
                fish.GetComponent<SmallFishAI>().family = family;
                fish.GetComponent<SmallFishAI>().controller = this;
                fish.transform.parent = GameObject.Find("Enemies").transform;
            }
	  }
}
