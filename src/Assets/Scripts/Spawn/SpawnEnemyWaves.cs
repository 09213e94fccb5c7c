/*
 * Keeps enemy fish spawning around the player in timed waves. Each run of SpawnFish waits
 * rateOfSpawn seconds and skips the wave if any zone reports player contact. Otherwise it drops
 * inactive fish from fishList and spawns enough to reach numberOfFish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnEnemyWaves : MonoBehaviour
{
    private Transform player;
    public float rateOfSpawn = 30;
    public int numberOfFish;
    public int numberOfWaves;
    private int waveCounter;
    public GameObject[] fish;
    public List<ClampMiniMap> spawnZonesOn;
    public List<GameObject> fishList;
    bool stop = false;

    void Start ()
    {
        player = GameObject.Find("Player").transform;
        StartCoroutine("SpawnFish");
        
     }

    IEnumerator SpawnFish()
    {
        yield return new WaitForSeconds(rateOfSpawn);
        
        for (int i = 0; i < spawnZonesOn.Count; i++)
        {
            if (spawnZonesOn[i].playerContact)
            {
                stop = true;
            }
        }
        if (!stop)
        {
            for (int i = fishList.Count - 1; i >= 0; i--)
            {
                if (!fishList[i].activeSelf)
                {
                    fishList.Remove(fishList[i]);
                }
            }

            if (fishList.Count < numberOfFish)
            {
                for (int i = fishList.Count; i < numberOfFish; i++)
                {
                    // Each fish is placed on a ring around the player, 18 to 29 units away,
                    // because the int overload of Random.Range excludes its upper bound.
                    int randomFish = Random.Range(0, fish.Length);
                    float angle = Random.value * 2 * Mathf.PI;
                    Vector3 circlePosition = new Vector2(Mathf.Sin(angle), Mathf.Cos(angle));
                    Vector3 spawnPosition = player.position + (circlePosition * Random.Range(18, 30));
                    spawnPosition.z = 0.0f;
                    GameObject enemy = Instantiate(fish[randomFish], spawnPosition, Quaternion.identity) as GameObject;
                    enemy.GetComponent<FishSpawner>().centerPoint = player;
                    fishList.Add(enemy.GetComponent<FishSpawner>().childFish);
                }
            }
        }


        // Skipped waves still count. With numberOfWaves 3 and rateOfSpawn 30, attempts come at 30,
        // 60 and 90 seconds. At least one attempt always runs.
        waveCounter++;
        
        if (waveCounter >= numberOfWaves)
        {
            StopCoroutine("SpawnFish");
        }
        else
        {
            stop = false;
            StartCoroutine("SpawnFish");
        }



    }
}
