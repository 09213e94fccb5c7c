/*
 * Enlarges the ice shot's particles by item quality, adding 0.05 per tier, from 0.05 for Common to
 * 0.25 for Legendary, and zero for unlisted values.
 */
using UnityEngine;

public class IceShotParticles : BaseSpearRuneParticles {

    public IceShotParticles() { }

    private void Start() { }

    private void Update() { }

    public override void Augment(ItemQuality itemQuality) {
        float addition;

        switch (itemQuality) {
            case ItemQuality.Common:
                addition = 0.05f;
                break;
            case ItemQuality.Uncommon:
                addition = 0.100f;
                break;
            case ItemQuality.Rare:
                addition = 0.150f;
                break;
            case ItemQuality.Epic:
                addition = 0.200f;
                break;
            case ItemQuality.Legendary:
                addition = 0.250f;
                break;
            default:
                addition = 0f;
                break;
        }

        // Each call adds to the first ParticleSystem on this object or below it. Two Common calls
        // on a startSize of 0.5 give 0.6.
        GetComponentInChildren<ParticleSystem>().startSize
            += addition;
    }
}
