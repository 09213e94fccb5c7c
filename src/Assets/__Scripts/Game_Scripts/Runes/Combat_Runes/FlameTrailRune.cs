/*
 * Leaves fire behind a released spear. Once the spear launches, it spawns a head effect that
 * tracks the spear and starts a coroutine that drops a flame segment every spawnRate seconds, each
 * dealing half the projectile's damage. Separately, each released frame FireTrail drops a damage
 * object whenever the spear is more than 0.75 from the last drop point. OnDestroy retires the head
 * at once and the segments in staggered order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlameTrailRune : BaseRune
{
    [HideInInspector]
    public GameObject flameTrailHead;
    [HideInInspector]
    public GameObject flameTrail;
    private SpearProjectile spear;
    private ParticleSystem[] particles;
    private GameObject head;
    [HideInInspector]
    public float flamesDamageTimer;
    private GameObject fireDamage;

    private Vector3 pointBehindPlayer;

    public float spawnRate = 0.2f;
    private float lifeSpan = 3.5f;
    [HideInInspector]
    public float dieRate = 0.15f;

    /// <summary>
    /// Holds every spawned segment so OnDestroy can tell each one to die.
    /// </summary>
    private List<GameObject> flames = new List<GameObject>();
    /// <summary>
    /// Stays true until the spear launches, then flips once, so the head and the coroutine start
    /// only once.
    /// </summary>
    private bool sleeping = true;
    public float dwyrnDamage = 6;

    public override void Init()
    {
        base.Init();
        spearRuneType = SpearRuneType.FlameTrailRune;
        fireDamage = Resources.Load("Utility/FireTrailDamage") as GameObject;

        flameTrail = Resources.Load("ParticleEffects/SpearRunes/FlameTrailLoad") as GameObject;
        flameTrailHead = Resources.Load("ParticleEffects/SpearRunes/FlameTrailHeadLoad") as GameObject;

    }

    private IEnumerator SpawnFlameTrail(float waitTime)
    {
        GameObject temp = Instantiate(flameTrail, transform.localPosition, spear.transform.rotation) as GameObject;
        temp.GetComponent<FlameTrail>().lifeSpan = lifeSpan;
        temp.GetComponent<FlameTrailLife>().damage = spearProjectile.damage / 2;
        flames.Add(temp);

        yield return new WaitForSeconds(waitTime);
        // The coroutine reschedules itself by name each cycle. Once the projectile's timeToDeath
        // reaches 12, it stops rescheduling and runs the cleanup.
        if(spearProjectile.timeToDeath >= 12){
            StopCoroutine("SpawnFlameTrail");
            OnDestroy();
        }else{
            StartCoroutine("SpawnFlameTrail", spawnRate);
        }
    }

    public override void SpecialEffectWhileReleased()
    {

        // Cycles down from 0.5 and resets whenever it reaches zero or below.
        if (flamesDamageTimer <= 0)
        {
            flamesDamageTimer = 0.5f;
        }
        if (flamesDamageTimer >= 0)
        {
            flamesDamageTimer -= Time.deltaTime;
        }

        FireTrail();

        if (spear == null)
        {
            spear = GetComponent<SpearProjectile>();
        }

        base.SpecialEffectWhileReleased();

        if(head){
            head.transform.position = transform.position;
        }

        if (sleeping && spear.hasLaunched)
        {
            sleeping = false;
            head = Instantiate(flameTrailHead, transform.localPosition, Quaternion.identity) as GameObject;
            head.GetComponent<FlameTrail>().lifeSpan = 0;

            particles = head.GetComponentsInChildren<ParticleSystem>();

            for (int i = 0; i < particles.Length; i++){
                particles[i].enableEmission = true;
                particles[i].Play();
            }

            StartCoroutine("SpawnFlameTrail", spawnRate);
        }

    }

    private void OnDestroy(){
        if(head){
            head.GetComponent<FlameTrail>().PrepareToDie(0);
        }
        for (int i = 0; i < flames.Count; i++){
            if(flames[i]){
                // Deaths are staggered by 0.035 per index, so the tenth segment (index 9) waits
                // about 0.315.
                flames[i].GetComponent<FlameTrail>().PrepareToDie(i*0.035f);
            }
        }
    }

    private void FireTrail()
    {
        if (Vector2.Distance(transform.position, pointBehindPlayer) > 0.75f)
        {
            // The drop point sits 2.5 units along the rune's negative forward axis.
            pointBehindPlayer = transform.position + -transform.forward * 2.5f;
            GameObject fireTrail = Instantiate(fireDamage, pointBehindPlayer, transform.rotation) as GameObject;
            fireTrail.GetComponent<FireDamage>().fireDamage = dwyrnDamage;
            fireTrail.GetComponent<FireDamage>().lifeTime = lifeSpan - 1f;
        }
    }
}
