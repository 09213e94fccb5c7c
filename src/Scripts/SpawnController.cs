/*
 * On Start, collects every SpawnLocation among its children and calls Spawn. Spawn creates a
 * random number of randomly chosen prefabs at each location, offset by the same random amount on
 * every axis. Spawned objects tagged NormalFish get a uniform random scale between minFishSize and
 * maxFishSize, and one shared tint on all their sprite renderers.
 */
using UnityEngine;

public class SpawnController : MonoBehaviour {

    public float tintIntensity;
    public float minFishSize;
    public float maxFishSize;

    private SpawnLocation[] spawnLocations;

	void Start () {
        spawnLocations = GetComponentsInChildren<SpawnLocation>();
        Spawn();
	}

    public void Spawn()
    {
        foreach (SpawnLocation loc in spawnLocations)
        {
            // Integer Random.Range excludes maxSpawn, so minSpawn 1 and maxSpawn 4 give 1 to 3
            // objects.
            int spawnCount = Random.Range(loc.minSpawn, loc.maxSpawn);
            for (int i = 0; i < spawnCount; i++)
            {
                int randomNumber = Random.Range(0, loc.spawnObjs.Length);
                // Vector3.one * Random.value shifts the spawn diagonally by one 0 to 1 amount on
                // x, y and z.
                GameObject result = GameObject.Instantiate(loc.spawnObjs[randomNumber], loc.transform.position + Vector3.one * Random.value, Quaternion.identity) as GameObject;
                if (result.HasTag("NormalFish"))
                {
                    ScaleFish(result, minFishSize, maxFishSize);
                    TintFish(result);
                }
            }
        }
    }

    void ScaleFish(GameObject fish, float small, float big)
    {
        float randomNumber = Random.Range(small, big);
        Vector3 scale = new Vector3(randomNumber, randomNumber, 1f);
        fish.transform.localScale = scale;
    }

    void TintFish(GameObject fish)
    {
        Color fishColor = GetRandomColor();
        SpriteRenderer[] renderers = fish.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].color = fishColor;
        }
    }

    Color GetRandomColor()
    {
        // A range of 1 to 5 with the top excluded picks only cases 1 to 4.
        int randColor = Random.Range(1, 5);
        Color result;
        switch (randColor)
        {
            case 1:
                result = Color.blue;
                break;
            case 2:
                result = Color.red;
                break;
            case 3:
                result = Color.green;
                break;
            case 4:
                result = Color.yellow;
                break;
            default:
                result = Color.white;
                break;
        }
        // Adding white divided by tintIntensity lightens the hue without clamping. For example,
        // red with tintIntensity 2 becomes (1.5, 0.5, 0.5, 1.5).
        return result + Color.white / tintIntensity;
    }
}
