/*
 * Forwards player enter and exit events from a front or back trigger to BeetleKing's
 * playerIsInFront and playerIsInBack flags, which drive its arm animations.
 */
using UnityEngine;

public class DesertBeetleKingColliderNotifier : MonoBehaviour
{
    public BeetleKing beetleKing;
    public bool isFrontCollider;

    /// <summary>
    /// Entering one side sets that flag and clears the other, so at most one is true after an
    /// enter.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (MultiTagsHelperMethods.HasTag(other.gameObject, "Player"))
        {
            if (isFrontCollider)
            {
                beetleKing.playerIsInBack = false;
                beetleKing.playerIsInFront = true;
            }
            else
            {
                beetleKing.playerIsInBack = true;
                beetleKing.playerIsInFront = false;
            }
        }
    }

    /// <summary>
    /// Leaving either trigger clears both flags, even if the player is still inside the other one.
    /// </summary>
    private void OnTriggerExit2D(Collider2D other)
    {
        if (MultiTagsHelperMethods.HasTag(other.gameObject, "Player"))
        {
            if (isFrontCollider)
            {
                beetleKing.playerIsInFront = false;
                beetleKing.playerIsInBack = false;
            }
            else
            {
                beetleKing.playerIsInBack = false;
                beetleKing.playerIsInFront = false;                
            }
        }
    }

}
