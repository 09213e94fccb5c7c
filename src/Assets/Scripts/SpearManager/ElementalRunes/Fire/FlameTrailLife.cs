/*
 * Removes its object once 3 seconds of frame time have elapsed.
 */
using UnityEngine;

public class FlameTrailLife : MonoBehaviour {
    [HideInInspector]
    public float damage;
    private float lifeTimer = 3f;

    private void Update() {
        lifeTimer -= Time.deltaTime;
        if (lifeTimer <= 0) {
            Destroy(gameObject);
        }
    }
}
