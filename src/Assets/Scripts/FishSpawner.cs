using UnityEngine;

//The parent of a spawned fish: holds its spawn weight and the point it guards, and keeps track of the fish (childFish) inside it
public class FishSpawner : MonoBehaviour {
	public GameObject childFish;
	public float spawnWeight = 1f;
	[HideInInspector]
	public Transform centerPoint;
	[HideInInspector]
	public bool fishSpawned;
	[HideInInspector]
	public Vector3 fishPosition;
	[HideInInspector]
	public BasePathFindingAI baseAI;

	void Awake () {
		if (childFish != null) {
			baseAI = childFish.GetComponent<BasePathFindingAI>();
			fishPosition = childFish.transform.position;
		}
	}

	void Update () {
		//the fish reports itself spawned once its AI has set up
		if (fishSpawned && baseAI != null) {
			fishPosition = baseAI.transform.position;
			baseAI.spawnZoneCenterPoint = centerPoint;
		}
	}
}
