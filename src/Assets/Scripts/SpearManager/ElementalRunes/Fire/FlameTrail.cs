/*
 * Fades out a flame trail: PrepareToDie waits lifeSpan plus the given extra time, stops every
 * child emitter, and removes the object 5 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlameTrail : MonoBehaviour {
    [HideInInspector]
    public float lifeSpan;

    private void Start() {

    }

    private void Update() {

    }

    public void PrepareToDie(float modTime) {
        // Example: lifeSpan 2 with modTime 0.5 stops emission at 2.5 s and removes the object at
        // 7.5 s.
        StartCoroutine("CommitSuicide", lifeSpan + modTime);
    }

    private IEnumerator CommitSuicide(float waitTime) {
        yield return new WaitForSeconds(waitTime);

        ParticleSystem[] temp = GetComponentsInChildren<ParticleSystem>();

        for (int i = 0; i < temp.Length; i++) {
            temp[i].loop = false;
            temp[i].enableEmission = false;
        }

        Destroy(gameObject, 5f); 
    }
}
