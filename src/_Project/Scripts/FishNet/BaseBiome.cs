using UnityEngine;

public class BaseBiome : MonoBehaviour
{
    Transform[] largeFishSpawnLocations;
    Transform[] smalLFishSpawnLocations;
    Transform[] bossSpawnLocations;
    Transform[] staticEnvironmentSpawnLocations;
    Transform[] dynamicEnvironmentSpawnLocations;

    [SerializeField]
    GameObject[] smallFish;
    [SerializeField]
    GameObject[] normalFish;
    [SerializeField]
    GameObject[] bosses;
    
    /// <summary>
    /// Each value is a fraction of spawned bosses for one difficulty, as the example below shows.
    /// Nothing here makes the three add up to 1.
    /// </summary>
    public float easyBossPercentage;
    public float mediumBossPercentage;
    public float hardBossPercentage;
    //ex easyBossPercentage = 0.5f
    // 50% of bosses that spawn will be easy

    // Use this for initialization
    void Start()
    {
        
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    
}
