/*
 * Steers a released spear toward a target. Release drops a lock-on area at the mouse's world
 * position. The first released update takes that area's closest target and destroys the area.
 * Every later update points the projectile straight at the target.
 */
using UnityEngine;

public class HeatSeekerRune : BaseRune {
    private GameObject lockOnArea;
    private bool targetAcquired;
    private Vector3 euler;
    private Rigidbody2D spearRigidbody2D;

    private BaseProjectile baseProjectile;

    private float lerpAccel;
    private float maxLerp;
    private bool beginFiring;

    public override void Init() {
        base.Init();
        spearRuneType = SpearRuneType.HeatSeekerRune;
        targetAcquired = false;
        lerpAccel = 50f;
        maxLerp = 300f;
    }

    public override void OnEquip() {
    }

    public override void OnRelease() {
        base.OnRelease();
        lockOnArea = Instantiate(Resources.Load("HeatSeekerRadius"), 
            Camera.main.ScreenToWorldPoint(Input.mousePosition), Quaternion.identity) as GameObject;
        beginFiring = true;
    }

    public override void SpecialEffectWhileReleased() {
        if (beginFiring) {
            // The target is read only once, so it is whatever the lock-on component reports on
            // that first update; later updates do not pick a new one.
            if (!targetAcquired) {
                target = lockOnArea.GetComponent<HeatSeekerLockon>().closestTarget;
                baseProjectile = spearProjectile.GetComponent<BaseProjectile>();
                targetAcquired = true;
                Destroy(lockOnArea.gameObject);
            }
            if (target != null) {
                // The direction is the unit vector to the target, recomputed each update: an
                // offset of (3, 4) gives (0.6, 0.8).
                Vector2 delta = target.transform.position - spearProjectile.transform.position;
                baseProjectile.direction = delta.normalized;
            }
        }
    }

    public override void OnUnequip() {
    }
}
