/*
 * Holds one group of enemies around a map point, keeps them hidden until the player arrives, then
 * hides and restores them by distance. Five seconds after Start the zone asks the shared
 * EnemySpawnController to fill it, which adds each fish to the parallel lists and dictionaries
 * below. On the first player trigger the stored renderers, colliders and pathfinding are switched
 * on, distance checks begin and a two-second ClearCheck loop waits for every fish to die. Zones
 * that overlap each other move to a new spot around the player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemySpawnZone : MonoBehaviour
{
    /// <summary>
    /// Static, so all zones share the controller found by the first zone whose parent has one.
    /// </summary>
    private static EnemySpawnController enemySpawner;

    [HideInInspector] public bool hasSpawned = false;

    private float disableCheckTimer = 0;

    private Transform playerTransform;
    private Vector3 spawnLocation;

    /// <summary>
    /// When all the fish in the fishTransform List are dead, this bool sends a message to the MapZone that this fight is over.
    /// </summary>
    [HideInInspector]
	public bool isZoneCleared = false;

    /// <summary>
    /// fishTransform and fishOn are filled in pairs by spawnEnemiesAtZone, so index i in one
    /// matches index i in the other; each fishOn entry starts false.
    /// </summary>
    public List<Transform> fishTransform = new List<Transform>();
    public List<bool> fishOn = new List<bool>();

    /// <summary>
    /// Keyed by each spawned fish, holding the renderers and colliders disabled at spawn so
    /// OnTriggerEnter2D can enable exactly those.
    /// </summary>
    public Dictionary<Transform, SpriteRenderer[]> enemyDictSprite = new Dictionary<Transform, SpriteRenderer[]>();
    public Dictionary<Transform, Collider2D[]> enemyDictCollider = new Dictionary<Transform, Collider2D[]>();


    



    void Start()
    {
        playerTransform = GameObject.Find("Player").transform;

        if (!enemySpawner)
        {
            if (transform.parent != null)
                enemySpawner = transform.parent.GetComponent<EnemySpawnController>();
        }

        spawnLocation = transform.position;
        
        isZoneCleared = false;

        StartCoroutine("BeginSpawning");
    }


    void Update()
    {
        // Runs only after the player has entered and the timer has run out; the timer is then
        // reset to a random 0.5 to 1.5 seconds, which staggers checks between zones.
        if (hasSpawned && disableCheckTimer <= 0)
        {
            for (int i = 0; i < fishTransform.Count; i++)
            {
                // A fish is hidden only when both its current position and its AI start point are
                // at least 40 units from the player, and shown again only when both are under 40;
                // with one near and one far its state is left as is. Since fishOn starts false, a
                // fish first seen far away stays active until it has come within range once.
                float distance = Vector2.Distance(fishTransform[i].GetComponent<FishSpawner>().fishPosition, playerTransform.position);
                float baseSpawnDist = fishTransform[i].GetComponent<FishSpawner>().baseAI != null ? Vector2.Distance(fishTransform[i].GetComponent<FishSpawner>().baseAI.startingSpawnLocation, playerTransform.position) : distance;
                //if the distance is such the player cannot see the fish, 
                //disable the fish and move that fish back to their starting location
                if (distance >= 40f && baseSpawnDist >= 40f && fishOn[i] == true)
                {
                    if (fishTransform[i].GetComponent<FishSpawner>().baseAI != null)
                    {
                        // Returns the AI to its start point before deactivating it, and fades its
                        // minimap icon to alpha 0.
                        fishTransform[i].GetComponent<FishSpawner>().baseAI.transform.position = fishTransform[i].GetComponent<FishSpawner>().baseAI.startingSpawnLocation;
                        fishTransform[i].gameObject.SetActive(false);
                        fishTransform[i].GetComponent<FishSpawner>().baseAI.miniMapIcon.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
                        fishTransform[i].GetComponent<FishSpawner>().baseAI.isFightingPlayer = false;
                        if (!fishTransform[i].GetComponent<FishSpawner>().baseAI.isMinnow)
                        {
                            fishTransform[i].GetComponent<FishSpawner>().baseAI.isFightingPlayer = false;
                        }
                        fishOn[i] = false;
                    }
                }
                //if the player can see the fish, turn the fish and that fishes anti runes back on.
                else if (distance < 40f && baseSpawnDist < 40f && fishOn[i] == false)
                {
                    if (fishTransform[i].GetComponent<FishSpawner>().baseAI != null)
                    {
                        fishTransform[i].gameObject.SetActive(true);
                        fishOn[i] = true;
                        if (!fishTransform[i].GetComponent<FishSpawner>().baseAI.isMinnow)
                        {
                            fishTransform[i].GetComponent<FishSpawner>().baseAI.isFightingPlayer = true;
                        }
                    }
                }

            }
            disableCheckTimer = UnityEngine.Random.Range(.5f, 1.5f);
        }

        if (disableCheckTimer >= 0)
            disableCheckTimer -= (Time.deltaTime * 1);
    }

    /// <summary>
    /// Every two seconds, any fish with health above 0 restarts the coroutine and ends this run;
    /// once none is left the zone is marked cleared and the score bonus is applied once. With an
    /// empty list the zone clears on the first pass.
    /// </summary>
    IEnumerator ClearCheck()
    {
        yield return new WaitForSeconds(2);

        if (!isZoneCleared && hasSpawned)
        {
            for (int i = 0; i < fishTransform.Count; i++)
            {
                FishSpawner temp = fishTransform[i].GetComponent<FishSpawner>();

                //if the fish is not dead.
                if (temp.baseAI.currentHealth > 0)
                {
                    //recursive call
                    StartCoroutine("ClearCheck");
                    yield break;
                }
            }
            isZoneCleared = true;
            ScoreManager.AdjustZonesClearedBonus();
        }
    }

    IEnumerator BeginSpawning()
    {
        yield return new WaitForSeconds(5.0f);

        // The sibling index must equal this zone's child index under the controller, since
        // spawnEnemiesAtZone finds the zone with GetChild.
        enemySpawner.spawnEnemiesAtZone(transform.GetSiblingIndex());
    }


    void OnTriggerEnter2D(Collider2D other)
    {
        if (!hasSpawned)
        {
            if (other.gameObject.HasTag("Player"))
            {
                // Delays the first distance check by three seconds after the player arrives.
                disableCheckTimer = 3.0f;
                for (int i = 0; i < fishTransform.Count; i++)
                {
                    fishTransform[i].GetComponent<FishSpawner>().childFish.GetComponent<BasePathFindingAI>().enabled = true;
                }

                foreach (KeyValuePair<Transform, SpriteRenderer[]> sprites in enemyDictSprite)
                {
                    for (int i = 0; i < sprites.Value.Length; i++)
                    {
                        SpriteRenderer temp = sprites.Value[i];
                        temp.enabled = true;
                    }
                }

                foreach (KeyValuePair<Transform, Collider2D[]> colliders in enemyDictCollider)
                {
                    for (int i = 0; i < colliders.Value.Length; i++)
                    {
                        Collider2D temp = colliders.Value[i];
                        temp.enabled = true;
                    }
                }

                hasSpawned = true;
                StartCoroutine("ClearCheck");
            }
        }

		// Runs even after spawning: a zone touching another zone jumps to a random point 40 to 74
		// units from the player.
		if (other.gameObject.HasTag("SpawnZone"))
		{
			float angle = UnityEngine.Random.value * 2f * Mathf.PI;
			Vector3 direction = new Vector2 (Mathf.Sin (angle), Mathf.Cos (angle));
			if (playerTransform != null)
			{
				Vector3 location = playerTransform.position + direction * UnityEngine.Random.Range (40, 75);
				transform.position = location;
			}
		}
    }
}
