using UnityEngine;

//Puts the particle system's renderer on the given sorting order
public class AdjustParticleSystemLayer : MonoBehaviour {
	public int particleSystemLayer;

	void Start () {
		Renderer particleRenderer = GetComponent<Renderer>();
		if (particleRenderer != null) {
			particleRenderer.sortingOrder = particleSystemLayer;
		}
	}
}
