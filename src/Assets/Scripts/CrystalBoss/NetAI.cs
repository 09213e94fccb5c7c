/*
 * Holds this object in a band around the object found with the Player tag, moving toward it each
 * physics step, and destroys any NormalFish-tagged object that enters its trigger.
 */
using UnityEngine;

public class NetAI : MonoBehaviour {

    public float moveSpeed = 4;
    public float minDistance = 1;
    public float maxDistance = 3.5f;

    private Transform player;

    // Use this for initialization
    private void Start () {
        player = MultiTags.FindWithMultiTag("Player").transform;
    }
    
    private void FixedUpdate() {

				// Create a donut-hole effect to allow the player to go through
        float distanceToPlayer = Vector3.Distance(transform.position, player.position);
        float tempMoveSpeed = moveSpeed;
        float avg = minDistance + ((maxDistance - minDistance) / 2);

        if (distanceToPlayer < avg) {
            // With min 1 and max 3.5 the midpoint is 2.25; at distance 1.5 the speed is (0.5 /
            // 1.25) * 4 = 1.6, and below min it turns negative and pushes away.
            tempMoveSpeed = (distanceToPlayer - minDistance) / (avg - minDistance) * moveSpeed;
        }

        transform.position += (player.transform.position - transform.position).normalized * tempMoveSpeed * Time.deltaTime;

        // Both clamps use the distance measured before this step's move and place the object 0.1
        // inside the violated edge.
        if (distanceToPlayer < minDistance) {
            transform.position = (transform.position - player.position).normalized * (minDistance - .1f) + player.position;
        }

        if (distanceToPlayer > maxDistance) {
            transform.position = (transform.position - player.position).normalized * (maxDistance - .1f) + player.position;
        }
    }

    private void OnTriggerEnter2D(Collider2D collider) {
        if (collider.gameObject.HasTag("NormalFish")) {
            Destroy(collider.gameObject);
        }
    }
}
