/*
 * Per-location settings that SpawnController reads: a count range and a prefab pool.
 */
using UnityEngine;

public class SpawnLocation : MonoBehaviour {

    public int minSpawn;
    public int maxSpawn;

    public GameObject[] spawnObjs;
    public int[] spawnObjWeights;
}
