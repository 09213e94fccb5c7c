/*
 * Pushes a player staying inside this trigger along the line from the central point to this
 * object.
 */
using UnityEngine;

public class BorderlineController : MonoBehaviour {

	public GameObject centralPoint;
	private float distance;
	public float forceAmount = 10f;

	void Start(){

	}

	void Update(){
		
	}

	void OnTriggerStay2D(Collider2D other){
		if(MultiTagsHelperMethods.HasTag(other.gameObject, "Player")){
			distance = Vector2.Distance(other.transform.position, centralPoint.transform.position);
			PlayerController player = other.GetComponent<PlayerController> ();
			// Magnitude is (distance - 95) * forceAmount: at 100 units with 10 that gives 50;
			// below 95 units the push reverses toward the centre.
			player.rigidBody2D.AddForce(((transform.position - centralPoint.transform.position).normalized * ((distance - 95) * forceAmount)));
		}
	}
}
