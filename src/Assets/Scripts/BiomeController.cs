/*
 * Rolls a random difficulty twist for the current biome and a matching reward bonus.
 * PickBiomeModifiers picks one of six enemy stats and draws a percentage for it from a range set
 * by biomeLevel. It then scales that number by 0.8 to 1.2 and writes the result into one of six
 * randomly picked reward fields. Start keeps the object alive across scene loads, so the values it
 * holds stay available after the level changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class BiomeController : MonoBehaviour {

    //difficulty variables
    [Header("Difficulty Variables")]
    public float enemyHealthVariation;
    public float enemySpeedVariation;
    public float enemySizeVariation;
    public float enemyTypeVariation;
    public float enemyNumbersVariation;
    public float enemyDamageVariation;
    public float enemyEliteEncountersVariation;
        
    //reward variables
    [Header("Reward Variables")]
    public float enemyKeysVariation = 0;
    public float enemyCreditsVariation = 0;
    public float chestsVariation;
    public float enemyTreasureFishVariation;
    public float legendaryRuneVariation;
    public float secretEncounterVariation = 0;
    
    //biome variables
    //Start of enemy spawning variables
    [Header("Biome Variables")]
    public float biomeLevel = 1f;
    
    
    [Header("Enemy Variables")]
    public GameObject[] enemies;
    public GameObject[] bosses;
     private BasePathFindingAI[] enemyAI; 
    //This is what we use to set each of the enemy variables
    Transform enemyController;
    //this sets the scale of the zones
    float biomeDifficulty = 0;
    float biomeRewardLevel = 0;
    //Picks the individual enemy modifier
    int enemyDifficultyModifier = 0;
    int biomeRewardModifier = 0;
    //locations of the possible enemy spawning points
    public Transform[] enemySpawnLocations; 
    public List<Transform> enemySpawnPoints;

    private float counter = 0;

    void Start()
    {
        // Lets later scenes still find this object; EnemySpawnController looks up a GameObject
        // named BiomeController to get its MusicController.
        DontDestroyOnLoad(this.gameObject);
    }
    void Update()
    {

    }
    /// <summary>
    /// Call once per biome roll. Nothing is reset first, so a stat set by an earlier call keeps its
    /// old value when a different stat is picked this time.
    /// </summary>
    public void PickBiomeModifiers()
    {
        //pick enemy difficulty modifier
        enemyDifficultyModifier = Random.Range(1, 7);
        // Random.Range with integers excludes the upper bound, so the roll is 1 to 6 and every
        // value hits a case; the default branch is never reached.
        switch (enemyDifficultyModifier)
        {
            case 6:
                // Integer Random.Range also excludes its top, so level 1 gives -40 to 19 here and
                // level 3 shifts the window up to -20 to 39. If biomeLevel is none of 1, 2 or 3,
                // no branch runs and the field keeps its previous value, which biomeDifficulty
                // then copies.
                if (biomeLevel == 1)
                {
                    enemyEliteEncountersVariation = Random.Range(-40, 20);
                }
                else if (biomeLevel == 2)
                {
                    enemyEliteEncountersVariation = Random.Range(-30, 30);
                }
                else if (biomeLevel == 3)
                {
                    enemyEliteEncountersVariation = Random.Range(-20, 40);
                }
                biomeDifficulty = enemyEliteEncountersVariation;
                break;
            case 5:
                if (biomeLevel == 1)
                {
                    enemyHealthVariation = Random.Range(-20, 20);
                }
                else if (biomeLevel == 2)
                {
                    enemyHealthVariation = Random.Range(-30, 30);
                }
                else if (biomeLevel == 3)
                {
                    enemyHealthVariation = Random.Range(-20, 40);
                }
                biomeDifficulty = enemyHealthVariation;
                break;
            case 4:
                if (biomeLevel == 1)
                {
                    enemySpeedVariation = Random.Range(-20, 20);
                }
                else if (biomeLevel == 2)
                {
                    enemySpeedVariation = Random.Range(-30, 30);
                }
                else if (biomeLevel == 3)
                {
                    enemySpeedVariation = Random.Range(-20, 40);
                }
                biomeDifficulty = enemySpeedVariation;
                break;
            case 3:
                if (biomeLevel == 1)
                {
                    enemySizeVariation = Random.Range(-20, 20);
                }
                else if (biomeLevel == 2)
                {
                    enemySizeVariation = Random.Range(-30, 30);
                }
                else if (biomeLevel == 3)
                {
                    enemySizeVariation = Random.Range(-20, 40);
                }
                biomeDifficulty = enemySizeVariation;
                break;
            case 2:
                if (biomeLevel == 1)
                {
                    // At level 1 the type stat uses the wider -30 to 29 window, unlike health,
                    // speed and size.
                    enemyTypeVariation = Random.Range(-30, 30);
                }
                else if (biomeLevel == 2)
                {
                    enemyTypeVariation = Random.Range(-30, 30);
                }
                else if (biomeLevel == 3)
                {
                    enemyTypeVariation = Random.Range(-20, 40);
                }
                biomeDifficulty = enemyTypeVariation;
                break;
            case 1:
                if (biomeLevel == 1)
                {
                    enemyDamageVariation = Random.Range(-40, 20);
                }
                else if (biomeLevel == 2)
                {
                    enemyDamageVariation = Random.Range(-30, 30);
                }
                else if (biomeLevel == 3)
                {
                    enemyDamageVariation = Random.Range(-20, 40);
                }
                biomeDifficulty = enemyDamageVariation;
                break;
            default:
                break;
        }
        // Float Random.Range includes both ends. Example: a biomeDifficulty of 15 with a factor of
        // 1.1 gives a reward level of 16.5, and a negative difficulty gives a negative reward.
        biomeRewardLevel = biomeDifficulty * Random.Range(0.8f, 1.2f);
        //must chose a second set of reward modifiers to give some variety
        biomeRewardModifier = Random.Range(1, 7);
        // Picked independently of the difficulty stat, so any stat can pair with any reward; the
        // rolled value replaces only the chosen reward field.
        switch (biomeRewardModifier)
        {
            case 6:
                //part of the equation is the elite encounters in the option if you choose to face them
                secretEncounterVariation = biomeRewardLevel;
                break;
            case 5:
                enemyKeysVariation = biomeRewardLevel;
                break;
            case 4:
                enemyCreditsVariation = biomeRewardLevel;
                break;
            case 3:
                enemyTreasureFishVariation = biomeRewardLevel;
                break;
            case 2:
                chestsVariation = biomeRewardLevel;
                break;
            case 1:
                legendaryRuneVariation = biomeRewardLevel;
                break;
            default:
                break;
        }
    }

}
