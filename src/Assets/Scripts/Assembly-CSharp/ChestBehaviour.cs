/*
 * After about one second of life, adds this transform once to the chestSpawnLocations list of the
 * ChestSpawnController on "BiomeController"; hasSpawned blocks any repeat add.
 */
using UnityEngine;

public class ChestBehaviour : MonoBehaviour {

	private ChestSpawnController chestController;
	float lifeTime;

	bool hasSpawned = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (lifeTime <= 1f) {
			lifeTime += Time.deltaTime * 1f;
		} 

		else if (lifeTime >= 1f && !hasSpawned) {
			chestController = GameObject.Find ("BiomeController").GetComponent<ChestSpawnController> ();
			chestController.chestSpawnLocations.Add (transform);
			hasSpawned = true;

		}
	}
}
