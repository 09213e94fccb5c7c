/*
 * Each physics step pushes this body against the velocity of the object named Player, scaled by
 * parallaxSpeed times 0.02, so it drifts opposite to the player's motion.
 */
using UnityEngine;

public class Rigidbody2DParallax : MonoBehaviour {

    public float parallaxSpeed;
    private float parallaxModifier = 0.02f;

    private GameObject player;
    private Rigidbody2D thisRigidbody2D;
    private Rigidbody2D playerRigidbody2D;

	void Start () {
        thisRigidbody2D = GetComponent<Rigidbody2D>();
        player = GameObject.Find("Player");
        playerRigidbody2D = player.GetComponent<Rigidbody2D>();
	}
	
	void Update () {
	}

    void FixedUpdate()
    {
        thisRigidbody2D.AddForce(playerRigidbody2D.velocity * -parallaxSpeed * parallaxModifier);
    }
}
