/*
 * Plays a particle effect during a five-second real-time pause. StartParticles sets the time scale
 * to zero, and while it is zero Update advances every gathered particle system by unscaled frame
 * time. Scaled-time simulation would not advance during the pause, and afterwards the object
 * destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuardianParticles : MonoBehaviour
{
    private List<ParticleSystem> particles;

    void Start()
    {
        particles = new List<ParticleSystem>();
        particles.Add(GetComponent<ParticleSystem>());
        particles.AddRange(GetComponentsInChildren<ParticleSystem>());
    }

    void Update()
    {
        if (Time.timeScale == 0f)
        {
            int count = particles.Count;
            for (int i = 0; i < count; i++)
            {
                Debug.Log(i);
                particles[i].Simulate(Time.unscaledDeltaTime, false, false);
            }
        }
    }

    public IEnumerator StartParticles()
    {
        Time.timeScale = 0f;
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(5f));
        Time.timeScale = 1f;
        Destroy(gameObject);
    }
}
