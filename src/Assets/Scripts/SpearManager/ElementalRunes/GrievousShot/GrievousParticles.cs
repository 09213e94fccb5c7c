/*
 * Particle effect whose Augment override does nothing, so item quality never changes it.
 */
using UnityEngine;

public class GrievousShotParticles : BaseSpearRuneParticles {
    public GrievousShotParticles() { }

    private void Start() { }

    private void Update() { }

    public override void Augment(ItemQuality itemQuality) {
    }
}
