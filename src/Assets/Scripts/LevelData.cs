/*
 * Describes one level node: a biome difficulty taken from a per-biome table, one randomly rolled
 * enemy stat change, a reward bonus scaled from it, a boss and a bounty amount. The two-argument
 * constructor does all the rolling in a fixed order. The boss and final-level bumps to
 * difficultyLevel come after the stat ranges are chosen, so those bumps do not widen the ranges.
 * GetDiffMods then reads the result back through reflection as display text.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class LevelData
{
    [Header("Primary Variables")]
    public BiomeType biomeType;
    public BossName bossName;
    public float totalBountyPointsAwarded;
    public string conquererName;

    public Vector3 MapNodePos;
    public int rewardAmount;


    //calculate overall difficulty for egg
    public float difficultyLevel;
    public int difficultyModifier;
    public float difficultyVar;
    public float rewardLevel;
    public int rewardModifier;

    //difficulty variables
    [Header("Difficulty Variables")]
    public float enemyHealthVariation = 0;
    public float enemySpeedVariation = 0;
    public float enemySizeVariation = 0;
    public float enemyDensityVariation = 0;
    public float enemyDamageVariation = 0;
    public float enemyEliteEncountersVariation = 0;

    //reward variables
    [Header("Reward Variables")]
    public float KeyDropsVariation = 0;
    public float NumberOfItemsVariation = 0;
    public float ChestsDensityVariation = 0;
    public float treasureFishDensityVariation = 0;
    public float legendaryRuneDropsVariation = 0;
    public float secretEncountersVariation = 0;

    //biome variables
    //Start of enemy spawning variables
    [Header("Biome Variables")]
    //locations of the possible enemy spawning points
    public Transform[] enemySpawnLocations;
    public List<Transform> enemySpawnPoints;
    public bool hasBeenConquered = false;

    public float bountyAwarded = 0;


    /// <summary>
    /// Indexed by the level passed to the constructor, so level must be 0 to 7; a 0 entry is raised
    /// to 1 below.
    /// </summary>
    int[] tropicalDifLevels = new int[] { 1, 2,3,3, 0, 0, 0, 0 };
    int[] crystalDifLevels = new int[] { 1,1,2,3,3,3, 0, 0};
    int[] dessertDifLevels = new[] { 0, 1,1,1,2,3,3, 0 };
    int[] netherDifLevels = new int[] { 0, 0, 0, 1 ,1,2,2, 3 };


    /// <summary>
    /// Leaves every field at its default; no modifiers are rolled.
    /// </summary>
    public LevelData()
    {
        
    }
    public LevelData(int level, BiomeType biome)
    {
        
        

        // Biomes without a table leave difficultyLevel at 0, which the clamp then turns into 1.
        // Example: Tropical with level 4 reads 0 and ends at 1, while Crystal with level 3 reads
        // 3.
        switch (biome)
        {
            case BiomeType.Tropical:
                difficultyLevel = tropicalDifLevels[level];
                break;
            case BiomeType.Crystal:
                difficultyLevel = crystalDifLevels[level];
                break;
            case BiomeType.Desert:

                difficultyLevel = dessertDifLevels[level];
                break;
            case BiomeType.Nether:

                difficultyLevel = netherDifLevels[level];
                break;
            default:
                break;
        }


        if (difficultyLevel < 1)
        {
            difficultyLevel = 1;
        }

        //pick enemy difficulty modifier
        difficultyModifier = Random.Range(1, 6);
        // Integer Random.Range excludes 6, so one of five stats is rolled. Since difficultyLevel
        // is now 1, 2 or 3, one inner branch always assigns the stat; for example, health at level
        // 2 lands in -30 to 29.
        switch (difficultyModifier)
        {
            case 5:


                if (difficultyLevel == 1)
                {
                    enemyEliteEncountersVariation = Random.Range(-40, 20);
                }
                else if (difficultyLevel == 2)
                {
                    enemyEliteEncountersVariation = Random.Range(-30, 30);
                }
                else if (difficultyLevel == 3)
                {
                    //greatest variance when difficulty is set to 3;
                    enemyEliteEncountersVariation = Random.Range(-20, 40);
                }

                difficultyVar = enemyEliteEncountersVariation;
                break;
            case 4:
                if (difficultyLevel == 1)
                {
                    enemyHealthVariation = Random.Range(-20, 20);
                }
                else if (difficultyLevel == 2)
                {
                    enemyHealthVariation = Random.Range(-30, 30);
                }
                else if (difficultyLevel == 3)
                {
                    //greatest variance when difficulty is set to 3;
                    enemyHealthVariation = Random.Range(-20, 40);
                }
                difficultyVar = enemyHealthVariation;
                break;
            case 3:
                if (difficultyLevel == 1)
                {
                    enemySpeedVariation = Random.Range(-20, 20);
                }
                else if (difficultyLevel == 2)
                {
                    enemySpeedVariation = Random.Range(-30, 30);
                }
                else if (difficultyLevel == 3)
                {
                    //greatest variance when difficulty is set to 3;
                    enemySpeedVariation = Random.Range(-20, 40);
                }
                difficultyVar = enemySpeedVariation;
                break;
            case 2:
                if (difficultyLevel == 1)
                {
                    enemySizeVariation = Random.Range(-20, 20);
                }
                else if (difficultyLevel == 2)
                {
                    enemySizeVariation = Random.Range(-30, 30);
                }
                else if (difficultyLevel == 3)
                {
                    //greatest variance when difficulty is set to 3;
                    enemySizeVariation = Random.Range(-20, 40);
                }
                difficultyVar = enemySizeVariation;
                break;
            case 1:
                if (difficultyLevel == 1)
                {
                    enemyDamageVariation = Random.Range(-40, 20);
                }
                else if (difficultyLevel == 2)
                {
                    enemyDamageVariation = Random.Range(-30, 30);
                }
                else if (difficultyLevel == 3)
                {
                    //greatest variance when difficulty is set to 3;
                    enemyDamageVariation = Random.Range(-20, 40);
                }
                difficultyVar = enemyDamageVariation;
                break;
            default:
                break;
        }


        // The float range includes both ends: a difficultyVar of -20 times 0.9 gives -18, so a
        // negative stat roll also gives a negative reward.
        rewardLevel = difficultyVar * Random.Range(.8f, 1.2f);

        //must chose a second set of reward modifiers to give some variety
        rewardModifier = Random.Range(1, 6);


        // Only five reward fields can be picked; secretEncountersVariation is never set here and
        // stays 0.
        switch (rewardModifier)
        {
            case 5:
                KeyDropsVariation = rewardLevel;
                break;
            case 4:
                NumberOfItemsVariation = rewardLevel;
                break;
            case 3:
                treasureFishDensityVariation = rewardLevel;
                break;
            case 2:
                ChestsDensityVariation = rewardLevel;
                break;
            case 1:
                legendaryRuneDropsVariation = rewardLevel;
                break;

            default:
                break;
        }


        MapNodePos = Vector3.zero;

        biomeType = biome;
        // A Glasslasher roll adds 1 to difficultyLevel, so 3 becomes 4; Tropical and Nether leave
        // bossName at its default.
        if (biomeType == BiomeType.Crystal)
        {
            if (Random.Range(0, 2) == 0)
            {
                bossName = BossName.Krakhammer;
            }
            else
            {
                difficultyLevel += 1f;
                bossName = BossName.Glasslasher;
            }
        }
        else if (biomeType == BiomeType.Desert)
        {
            bossName = BossName.QueenVerminess;
        }
        rewardAmount = 6000;
        // Global.currentLevel 3 overrides the boss set above, doubles the reward to 12000 and adds
        // 3 more difficulty on top of any Glasslasher bump.
        if (Global.currentLevel == 3)
        {
            rewardAmount = 12000;
            difficultyLevel += 3f;
            bossName = BossName.Leviathan;
        }










    }

    /// <summary>
    /// Builds one line per nonzero Variation field, named by the text before "Variation" passed
    /// through TextUtils.SplitCamelCase, as "name: +12%" or "name: -7%". Fields come in the order
    /// GetFields returns them.
    /// </summary>
    public string GetDiffMods()
    {
        string diffName;
        const string variationString = "Variation";
        string mod = string.Empty;
        FieldInfo[] info = this.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
        LevelData obj = this;
        for (int i = 0; i < info.Length; i++)
        {
            // difficultyVar and the other non-Variation fields fail the name filter, so only the
            // twelve float stat fields reach the float cast.
            if (info[i] != null && info[i].GetValue(obj) != null && info[i].Name.Contains(variationString) )
            {
                int points;
                // Rounds to nearest, so 12.4 prints as 12, while 0.4 rounds to 0 and is skipped;
                // negatives keep their minus sign from ToString.
                points = Mathf.RoundToInt((float)info[i].GetValue(obj));
                if (points == 0)
                {
                    continue;
                }
                diffName = TextUtils.SplitCamelCase(info[i].Name.Substring(0, info[i].Name.IndexOf(variationString)));
                mod += diffName + ": ";
                if (points > 0)
                {
                    mod += '+';
                }
                mod += points.ToString() + "%" + '\n';
            }
        }
        return mod;
    }
}
