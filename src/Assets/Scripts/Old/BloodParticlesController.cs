using UnityEngine;

//The blood particles on the player's ship: a spurt plays each time the ship takes damage
public class BloodParticlesController : MonoBehaviour {
	private ParticleSystem[] particles;

	void Start () {
		particles = GetComponentsInChildren<ParticleSystem>();
	}

	public void PlaySpurt () {
		if (particles == null) {
			particles = GetComponentsInChildren<ParticleSystem>();
		}
		for (int i = 0; i < particles.Length; ++i) {
			particles[i].Clear();
			particles[i].enableEmission = true;
			particles[i].Play();
		}
	}
}
