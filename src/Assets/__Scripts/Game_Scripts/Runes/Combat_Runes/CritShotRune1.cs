/*
 * Init starts a coroutine that waits 0.1 seconds, then rolls an integer from 0 to 4. On a 4, a
 * one-in-five chance, it doubles the projectile's damage and flags it as a critical shot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CritShotRune1 : BaseRune
{
    private int randomCritChance;
    [SerializeField]
    private int critMultiplier = 2;
    
    public override void Init()
    {
        spearProjectile = GetComponent<SpearProjectile>();
        base.Init();
        StartCoroutine("RandomCrit");
        
        spearRuneType = SpearRuneType.CritShotRune1;
    }

    private IEnumerator RandomCrit()
    {
        yield return new WaitForSeconds(0.1f);
        randomCritChance = Random.Range(0, 5);

        if (randomCritChance == 4)
        {
            spearProjectile.damage = spearProjectile.damage * critMultiplier;
            spearProjectile.hasCritShot = true;
        }
    }
}
