/*
 * After a random wait of one to three seconds, this script turns its box trigger on. If no
 * Structure-tagged collider touches it in the next tenth of a second, it spawns a copy of the
 * spawnPoint prefab at a random angle and randomises that copy's ProceduralLevelGeneration
 * settings.
 */
using UnityEngine;
using System.Collections;

public class CheckToGenerateBackground : MonoBehaviour {

    private bool spawnNewStuff;
    public bool dontSpawn;

    public GameObject spawnPoint;
    public Transform playerTransform;

    public int chanceToMakeNewStructures = 3;

	// Use this for initialization
	void Start () {
        StartCoroutine("HitTimer");
	}

    IEnumerator HitTimer()
    {
        // The trigger stays off during the wait, so OnTriggerEnter2D can only set dontSpawn after
        // it is enabled again.
        GetComponent<BoxCollider2D>().enabled = false;
        float randomHitTimer = Random.Range(1.0f, 3.0f);
        yield return new WaitForSeconds(randomHitTimer);
        GetComponent<BoxCollider2D>().enabled = true;

        // This gives the physics step time to report overlaps before the check below.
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
        int randomGeneration = Random.Range(0, 10);

        GameObject manager = Instantiate(spawnPoint, transform.position, Quaternion.identity) as GameObject;
        manager.transform.eulerAngles = new Vector3(manager.transform.eulerAngles.x, manager.transform.eulerAngles.y, Random.Range(0, 360));
        // Integer Random.Range excludes its upper bound, so structureSize is 2 to 5 and
        // chanceForSpacing is 0 or 1.
        manager.GetComponent<ProceduralLevelGeneration>().structureSize = Random.Range(2, 6);
        manager.GetComponent<ProceduralLevelGeneration>().chanceForSpacing = Random.Range(0, 2);
        manager.GetComponent<ProceduralLevelGeneration>().amountOfSpacing = -0.2f;
        manager.GetComponent<ProceduralLevelGeneration>().playerTransform = playerTransform;
    }
}
