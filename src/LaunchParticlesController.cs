/*
 * Starts and stops the launch particle systems under this object when the harpoon fires.
 * ActivateParticles turns each system's start rotation to match the object's current z angle
 * before playing it. DeactivateParticles only stops new emission, so live particles finish their
 * lifetime.
 */
using UnityEngine;

public class HarpoonLaunchParticlesController : MonoBehaviour
{
    private ParticleSystem[] particles;
    private SpearManager spearManager;
    private float spawnRot;

    void Start()
    {
        particles = GetComponentsInChildren<ParticleSystem>();
        spearManager = GameObject.FindGameObjectWithTag("Player").GetComponent<SpearManager>();

    }

    void Update()
    {
    }

    public void ActivateParticles()
    {
        // Negated z angle in radians; for example, a 90° local z rotation gives about -1.571.
        spawnRot = -transform.localRotation.eulerAngles.z * Mathf.Deg2Rad;
        // Emission only starts when this object itself has a ParticleSystem, not just its
        // children.
        if (GetComponent<ParticleSystem>() != null)
        {
            for (int i = 0; i < particles.Length; ++i)
            {
                particles[i].startRotation = spawnRot;
                particles[i].enableEmission = true;
                particles[i].Play();
            }
        }
    }

    public void DeactivateParticles()
    {
        for (int i = 0; i < particles.Length; ++i)
        {
            if (particles[i] != null)
            {
                particles[i].enableEmission = false;
            }
        }
    }
}
