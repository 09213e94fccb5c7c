/*
 * Deals repeated fire damage to fish while this object overlaps them, then destroys itself after
 * lifeTime seconds. A looping coroutine opens a short damage window every 0.55 s. The trigger and
 * collision handlers share the canDamage flag, so at most one hit lands per window across all
 * contacts. Each handler maps the touched collider to a victim. The damage then goes either to the
 * victim's BasePathFindingAI or, for weak points, to the AI its WeakPoint refers to.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireDamage : MonoBehaviour {
    private GameObject victim;
    [HideInInspector]
    public float fireDamage = 2f;
    [HideInInspector]
    public float lifeTime = 1f;
    /// <summary>
    /// Starts true, but Start's coroutine clears it at once, so no hit can land before the first
    /// window opens.
    /// </summary>
    private bool canDamage = true;

    private void Start() {
        // With the default lifeTime of 1 s, the only window that opens is from 0.5 to 0.55 s, so
        // at most one hit lands before destruction.
        Destroy(gameObject, lifeTime);
        StartCoroutine("CanDamage");
    }

    /// <summary>
    /// Gate cycle: closed for 0.5 s, open for 0.05 s, then a fresh run of this coroutine closes it
    /// again. A hit also closes it early.
    /// </summary>
    private IEnumerator CanDamage() {
        canDamage = false;
        yield return new WaitForSeconds(0.5f);
        canDamage = true;
        yield return new WaitForSeconds(0.05f);
        StartCoroutine("CanDamage");
    }

    private void OnTriggerStay2D(Collider2D other) {
        // HardSurface objects are skipped. Deeper inner tags climb further up the hierarchy; for
        // example, a NormalFishInner3 collider resolves to its great-grandparent.
        if (!other.gameObject.HasTag("HardSurface")) {
            victim = null;
            if (other.gameObject.HasTag("WeakPoint")) {
                victim = other.gameObject;
            }
            else if (other.gameObject.HasTag("NormalFish")) {
                victim = other.gameObject;
            }
            else if (other.gameObject.HasTag("NormalFishInner")) {
                victim = other.transform.parent.gameObject;
            }
            else if (other.gameObject.HasTag("NormalFishInner2")) {
                victim = other.transform.parent.transform.parent.gameObject;
            }
            else if (other.gameObject.HasTag("NormalFishInner3")) {
                victim = other.transform.parent.transform.parent.transform.parent.gameObject;
            }
            else if (other.gameObject.HasTag("NormalFishInner4")) {
                victim = other.transform.parent.transform.parent.transform.parent.transform.parent.gameObject;
            }

            // This handler checks the gate after resolving the victim, while the collision handler
            // checks it first; the outcome is the same.
            if (victim != null && canDamage) {
                canDamage = false;

                if (!victim.HasTag("WeakPoint")) {
                    if (victim.GetComponent<BasePathFindingAI>() != null) {
                        victim.GetComponent<BasePathFindingAI>().RecieveDamage(fireDamage, victim, gameObject);
                    }
                }
                else if (victim.HasTag("WeakPoint")) {
                    if (victim.GetComponent<WeakPoint>() != null) {
                        victim.GetComponent<WeakPoint>().baseAI.RecieveDamage(fireDamage, victim, gameObject);
                    }
                }
            }
        }
    }

    private void OnCollisionStay2D(Collision2D other) {
        if (canDamage && !other.gameObject.HasTag("HardSurface")) {
            victim = null;
            if (other.gameObject.HasTag("WeakPoint")) {
                victim = other.gameObject;
            }
            else if (other.gameObject.HasTag("NormalFish")) {
                victim = other.gameObject;
            }
            else if (other.gameObject.HasTag("NormalFishInner")) {
                victim = other.transform.parent.gameObject;
            }
            else if (other.gameObject.HasTag("NormalFishInner2")) {
                victim = other.transform.parent.transform.parent.gameObject;
            }
            else if (other.gameObject.HasTag("NormalFishInner3")) {
                victim = other.transform.parent.transform.parent.transform.parent.gameObject;
            }
            else if (other.gameObject.HasTag("NormalFishInner4")) {
                victim = other.transform.parent.transform.parent.transform.parent.transform.parent.gameObject;
            }

            if (victim != null) {
                canDamage = false;

                if (!victim.HasTag("WeakPoint")) {
                    if (victim.GetComponent<BasePathFindingAI>() != null) {
                        victim.GetComponent<BasePathFindingAI>().RecieveDamage(fireDamage, victim, gameObject);
                    }
                }
                else if (victim.HasTag("WeakPoint")) {
                    if (victim.GetComponent<WeakPoint>() != null) {
                        victim.GetComponent<WeakPoint>().baseAI.RecieveDamage(fireDamage, victim, gameObject);
                    }
                }
            }
        }
    }
}
