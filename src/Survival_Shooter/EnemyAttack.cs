/*
 * Trigger that stuns a player on entry, passing `lengthOfStun`, `amountSlowed` and `stunDamage`,
 * unless that player is already stunned or has a `slowAmount` of zero or less.
 */
using UnityEngine;

public class DealStun : MonoBehaviour {

	public float stunDamage;
	public float lengthOfStun = 0.2f;
	public float amountSlowed = 1;

	void OnTriggerEnter2D(Collider2D other)
	{
	    if (MultiTagsHelperMethods.HasTag(other.gameObject, "Player") && !other.GetComponent<PlayerController>().isStunned && other.GetComponent<PlayerController>().slowAmount > 0)
	    {
	        other.GetComponent<PlayerController>().startStun(lengthOfStun, amountSlowed, stunDamage);
	    }
	}
}
