/*
 * Base for rune particle effects; its virtual Augment does nothing until a subclass scales the
 * effect by item quality.
 */
using UnityEngine;

public class BaseSpearRuneParticles : MonoBehaviour {

    public BaseSpearRuneParticles() { }

    private void Start() { }

    private void Update() { }

    public virtual void Augment(ItemQuality itemQuality) { }
}
