/*
 * Keeps the children of the Enemies object around the player. About every 0.1 seconds, any enemy
 * beyond radius is moved to the mirrored point on the player's other side. Non-boss enemies past
 * 40 units are deactivated, and colliders are switched off past 20 units and back on within 20
 * units.
 */
using UnityEngine;
using System.Collections.Generic;

public class WrapAround : MonoBehaviour
{

	public float radius;

	public List<GameObject> objs;

	Transform player;

	float timer;

	GameObject enemies;

	// Use this for initialization
	void Start ()
	{
		player = MultiTags.FindWithMultiTag ("Player").transform;
		enemies = GameObject.Find ("Enemies");
		
		foreach (Transform o in enemies.transform) {
			objs.Add (o.gameObject);	
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		timer += Time.deltaTime;
		// The timer resets to 0 after each pass, so the scan runs at most every 0.1 seconds rather
		// than every frame.
		if (timer > 0.1) {
			foreach (GameObject o in objs) {
				if (Vector3.Distance (o.transform.position, player.transform.position) > radius) {
					// Parenting to the player keeps the enemy's world position, so negating its
					// local x and y mirrors it through the player. For example, an offset of (30,
					// 10) becomes (-30, -10) before it is returned to Enemies.
					o.transform.parent = player.transform;
					o.transform.localPosition = new Vector3 (o.transform.localPosition.x * -1, o.transform.localPosition.y * -1, 0);
					o.transform.parent = enemies.transform;
				} else if (Vector3.Distance (o.transform.position, player.transform.position) > 40  && o.gameObject.activeSelf) {
					if (o.gameObject.HasTag ("Boss") == false) {
						o.gameObject.SetActive (false);
					}
				} else if (Vector3.Distance (o.transform.position, player.transform.position) < 40 && !o.gameObject.activeSelf) {
					if (o.gameObject.HasTag ("Boss") == false) {
						o.gameObject.SetActive (true);
					}
					if (o.GetComponent<Collider2D> () != null)
						o.GetComponent<Collider2D> ().enabled = false;
				} else if (Vector3.Distance (o.transform.position, player.transform.position) > 20 && o.GetComponent<Collider2D> () != null && o.GetComponent<Collider2D> ().enabled) {
					Collider2D[] childColliders = o.transform.GetComponentsInChildren<Collider2D> ();
					if (o.GetComponent<Collider2D> () != null)
						o.GetComponent<Collider2D> ().enabled = false;
					foreach (Collider2D c in childColliders) {
						c.enabled = false;
					}
				} else if (Vector3.Distance (o.transform.position, player.transform.position) < 20 && o.GetComponent<Collider2D> () != null && !o.GetComponent<Collider2D> ().enabled) {
					Collider2D[] childColliders = o.transform.GetComponentsInChildren<Collider2D> ();
					if (o.GetComponent<Collider2D> () != null)
						o.GetComponent<Collider2D> ().enabled = true;
					foreach (Collider2D c in childColliders) {
						c.enabled = true;
					}
				}
			}
			
			timer = 0;
		}

	}
}
