/*
 * Waits a random 1 to 3 seconds with its trigger off, then turns the trigger on. Any
 * "Structure"-tagged object it touches in the next 0.1 seconds blocks spawning. If nothing blocks
 * it, it instantiates spawnPoint with a random rotation and sets up that copy's
 * ProceduralLevelGeneration.
 */
using UnityEngine;
using System.Collections;

public class CheckToGenerate : MonoBehaviour
{
    bool spawnNewStuff;
    public bool dontSpawn;
    public GameObject spawnPoint;
    public Transform playerTransform;
    public int chanceToMakeNewStructures = 3;

    // Use this for initialization
    void Start()
    {
        StartCoroutine("HitTimer");
    }

    IEnumerator HitTimer()
    {
        // The collider stays off during the delay, so no trigger event can set dontSpawn before
        // then.
        GetComponent<BoxCollider2D>().enabled = false;
        float randomHitTimer = Random.Range(1f, 3f);

        yield return new WaitForSeconds(randomHitTimer);
        GetComponent<BoxCollider2D>().enabled = true;

        // This short wait gives the physics step time to report overlaps through OnTriggerEnter2D.
        yield return new WaitForSeconds(0.1f);

        if (!dontSpawn)
        {
            SpawnNewStructure();
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.HasTag("Structure"))
        {
            dontSpawn = true;
        }
    }

    void SpawnNewStructure()
    {
        int randomDetermineSpawning = Random.Range(0, 10);

        GameObject level = Instantiate(spawnPoint, transform.position, Quaternion.identity) as GameObject;
        // Integer Range gives whole degrees from 0 to 359.
        level.transform.eulerAngles = new Vector3(level.transform.eulerAngles.x, level.transform.eulerAngles.y, Random.Range(0, 360));
        // The int ranges exclude the upper bound, so structureSize is 2 to 5 and chanceForSpacing
        // is 0 or 1.
        level.GetComponent<ProceduralLevelGeneration>().structureSize = Random.Range(2, 6);
        level.GetComponent<ProceduralLevelGeneration>().chanceForSpacing = Random.Range(0, 2);
        
        level.GetComponent<ProceduralLevelGeneration>().amountOfSpacing = -0.2f;
        
        level.GetComponent<ProceduralLevelGeneration>().playerTransform = playerTransform;
    }
}
