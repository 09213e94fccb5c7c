using UnityEngine;

/// <summary>
/// First removal reattaches it to the head with full health; the second removal leaves it detached.
/// </summary>
public class CrystalBossOneStomach : WeakPoint {

		[HideInInspector]
    public int destroyCounter;
    private float timer;
    public bool actDestroyed;

    public GameObject head;
    private bool hasSwitch;
    private bool isClone;

    public FollowTarget[] followTarget;
    private GameObject clone;

    public CrystalBossOne boss;
    private bool moveRight = true;
    private float moveSpeed = .01f;

		// This weakpoint is very special, it detaches twice

    public override void SpecialUpdate() {

        base.SpecialUpdate();

        if (hasBeenRemoved) {

                timer += Time.deltaTime;

                // Make it so it can break twice
                if (timer > .6f && destroyCounter <= 1) {

                        // destroyCounter <= 1 caps the count at 2, and only the count of 1
                        // reattaches.
                        destroyCounter++;

                        // Detach the first time
                        if (destroyCounter == 1) {

                                // This will make the weak point x pos oscillate
                                actDestroyed = true;

                                // Stop moving
                                GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                                // The rigidbody is removed so the stomach moves with the head once
                                // parented.
                                Destroy(GetComponent<Rigidbody2D>());

                                // Attach to the boss head
                                transform.parent = head.transform;
                                // Resetting these re-arms the weak point so it can be broken
                                // again.
                                hasBeenRemoved = false;
                                totalDamage = 0;
                                health = maxHealth;
                        }
                }

								// Unity appends "(Clone)" on each instantiation, so this matches
								// only a stomach instantiated from an already instantiated one.
								// Boss health 0 lets CrystalBossOne.Attack start its death
								// sequence.
								if (gameObject.name == "Stomach(Clone)(Clone)") {
										boss.health = 0;
										boss.anim.speed = 0;
										GetComponent<PolygonCollider2D>().isTrigger = false;
								}
			}
		
		// This simply makes it so the player has to aim clearly at the stomach
		if (actDestroyed) {

				// Ping-pongs between local x -0.5 and 0.5 at 0.01 per frame.
				if (transform.localPosition.x < -.5f) {

						moveRight = true;

				} else if (transform.localPosition.x > .5f) {

						moveRight = false;
				}

				if (moveRight) {
						transform.localPosition = new Vector3(transform.localPosition.x + moveSpeed, transform.localPosition.y, transform.localPosition.z);
				} else {
						transform.localPosition = new Vector3(transform.localPosition.x - moveSpeed, transform.localPosition.y, transform.localPosition.z);
				}
		}
    }
}
