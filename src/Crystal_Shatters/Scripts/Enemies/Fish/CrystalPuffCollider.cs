/*
 * Child collider that copies its parent's circle radius and position every frame. While it touches
 * a `Destructible`, it spawns the prefab at the first contact on every physics step, with no
 * cooldown, and flags `baseAI` as colliding.
 */
using UnityEngine;

public class CrystalPuffCollider : MonoBehaviour {
	public GameObject spawnDestructible;
	public BasePathFindingAI baseAI;

	public void OnCollisionStay2D(Collision2D collision)
	{
		if(MultiTagsHelperMethods.HasTag(collision.gameObject, "Destructible"))
		{
			var contact = collision.contacts[0];
			Instantiate(spawnDestructible, contact.point, transform.rotation);
			baseAI.collidingWithStructureTimer = 0.25f;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Keeping the radius in step lets the contact area follow the puffling as it inflates.
		this.gameObject.GetComponent<CircleCollider2D>().radius = transform.parent.GetComponent<CircleCollider2D>().radius;
		transform.position = transform.parent.position;
	}
}
