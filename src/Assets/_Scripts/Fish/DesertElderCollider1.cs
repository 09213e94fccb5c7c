/*
 * A trigger zone on the boss that tells DesertElderFish1 which side of it the player is on. On
 * entry, the flag for this zone's side is set and the other three are cleared; on exit only this
 * zone's own flag is cleared. When started, the Activate coroutine switches the collider on for
 * half a second and off for one physics step, repeating while the boss has health above zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
 
public class DesertElderCollider1 : MonoBehaviour
{
    public DesertElderFish1 beetleKing;
    public bool isFrontCollider,
           isBackCollider,
           isRightCollider,
           isLeftCollider;
    BoxCollider2D boxCollider;
 
    void Start()
    {
        boxCollider = GetComponent<BoxCollider2D>();
    }
 
    IEnumerator Activate()
    {
        while (beetleKing.currentHealth > 0)
        {
            boxCollider.enabled = true;
            yield return new WaitForSeconds(0.5f);
            boxCollider.enabled = false;
            // Switching the collider off for a single fixed step and back on lets a player still
            // inside the zone be detected again by OnTriggerEnter2D.
            yield return new WaitForFixedUpdate();
        }
    }
 
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.HasTag("Player"))
        {
            if (isFrontCollider)
            {
                beetleKing.playerIsInLeft = false;
                beetleKing.playerIsInRight = false;
                beetleKing.playerIsInBack = false;
                beetleKing.playerIsInFront = true;
            }
            else if (isBackCollider)
            {
                beetleKing.playerIsInLeft = false;
                beetleKing.playerIsInRight = false;
                beetleKing.playerIsInBack = true;
                beetleKing.playerIsInFront = false;
            }
            // If a zone is marked both front/back and left/right, this block runs second, so its
            // left or right flag is the one left true.
            if (isLeftCollider)
            {
                beetleKing.playerIsInLeft = true;
                beetleKing.playerIsInRight = false;
                beetleKing.playerIsInFront = false;
                beetleKing.playerIsInBack = false;
            }
            else if (isRightCollider)
            {
                beetleKing.playerIsInLeft = false;
                beetleKing.playerIsInRight = true;
                beetleKing.playerIsInFront = false;
                beetleKing.playerIsInBack = false;
            }
        }
    }
 
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.HasTag("Player"))
        {
            if (isFrontCollider)
            {
                beetleKing.playerIsInFront = false;
            }
            else if (isBackCollider)
            {
                beetleKing.playerIsInBack = false;
            }
            if (isLeftCollider)
            {
                beetleKing.playerIsInLeft = false;
            }
            else if (isRightCollider)
            {
                beetleKing.playerIsInRight = false;
            }
        }
    }
}
