/*
 * Puts the spawner at a random point 55–60 units from the player and picks the listed boss whose
 * space-stripped name matches the current level's boss. After a five-second countdown it activates
 * that boss. Touching a structure or spawn zone moves the spawner and resets the countdown to
 * three seconds.
 */
using UnityEngine;

public class BossSpawner : MonoBehaviour {

	public GameObject[] bosses;
	[HideInInspector]
	public GameObject boss;
	Transform centerPoint;
	private bool hasSpawned;

	float waitToSpawn = 5f;

	void Start(){
		centerPoint = GameObject.Find("Player").transform;

		// Spawns the boss far away from the player at the beginning of the game
		float angle = Random.value * 2.0f * Mathf.PI;
		Vector3 randomVector = new Vector2 (Mathf.Sin (angle), Mathf.Cos (angle));

		Vector3 newPos = centerPoint.position + randomVector * Random.Range (55, 60);
		transform.position = newPos;

		for(int i = 0; i < bosses.Length; i++){
			// Spaces are removed from the object name before comparing it to bossName. If no name
			// matches, boss stays null.
			if(bosses[i].name.Replace(" ", string.Empty) == Global.currentLevelData.bossName.ToString()){
				Debug.Log(Global.currentLevelData.bossName.ToString());
				boss = bosses[i];
			}
		}

		MusicController musCont = GameObject.Find("BiomeController").GetComponent<MusicController>();

		for(int i = 0; i < bosses.Length; i++) {
			// Every listed boss is registered with the music controller, not only the chosen one.
			musCont.bossAI.Add(bosses[i].GetComponent<BasePathFindingAI>());
		}
	}

	void Update(){
		if(hasSpawned == false) {
			waitToSpawn -= Time.deltaTime * 1;
		}

		if(waitToSpawn <= 0 && hasSpawned == false) {
			boss.SetActive(true);
			hasSpawned = true;
			GetComponent<Collider2D>().enabled = false;
		}
	}

	// Checks if the boss is overlapping any structures or spawnzones, and if so changes its position.
	void OnTriggerEnter2D(Collider2D other){
		if(MultiTagsHelperMethods.HasTag(other.gameObject, "Structure") || MultiTagsHelperMethods.HasTag(other.gameObject, "SpawnZone")){

			float angle = Random.value * 2.0f * Mathf.PI;
			Vector3 randomVector = new Vector2 (Mathf.Sin (angle), Mathf.Cos (angle));
			waitToSpawn = 3f;
			Vector3 newPos = centerPoint.position + randomVector * Random.Range (40, 65);
			transform.position = newPos;

		}
	}
}
