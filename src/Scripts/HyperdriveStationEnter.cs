/*
 * Runs the arrival sequence once this object starts. The player is snapped to the DockTarget pose,
 * and movement, the player's collider and the rocket colliders are switched off. The player and
 * Main Camera are then parented to this object's parent, which is shifted by startOffset. Update
 * moves that parent right at currentSpeed. SlowDown waits three seconds, sets the rockets to
 * disassemble, stops their particles and starts deceleration, then two seconds later gives each
 * rocket a Rigidbody2D and pushes them apart. When the speed goes below zero, Disassemble returns
 * control to the camera follow script and the player.
 */
using UnityEngine;
using System.Collections;

public class HyperdriveStationEnter : MonoBehaviour {

    public GameObject leftRocket;
    public GameObject rightRocket;

    public float hyperdriveTime;

    public float maxSpeed;
    public float deceleration;
    /// <summary>
    /// The starting speed comes from the inspector and only falls after SlowDown sets isSlowing.
    /// </summary>
    public float currentSpeed;

    public Vector2 startOffset;

    private GameObject player;
    private PlayerController playerController;

    private Vector3 startPos;
    private Quaternion startRot;

    private Animator leftRocketAnim;
    private Animator rightRocketAnim;

    private bool isSlowing;

	// Use this for initialization
	void Start () {
        player = MultiTags.FindWithMultiTag("Player");
        playerController = player.GetComponent<PlayerController>();

        leftRocketAnim = leftRocket.GetComponentInChildren<Animator>();
        rightRocketAnim = rightRocket.GetComponentInChildren<Animator>();

        startPos = GameObject.Find("DockTarget").transform.position;
        startRot = new Quaternion();
        // This is a -90 degree turn about Z, the same pose HyperdriveStationExit eases the player
        // into.
        startRot.eulerAngles = new Vector3(0, 0, -90);

        playerController.canMove = false;
        leftRocketAnim.SetBool("canThrust", true);
        rightRocketAnim.SetBool("canThrust", true);

        player.transform.position = startPos;
        player.transform.rotation = startRot;

        GameObject.Find("Main Camera").GetComponent<SmoothCameraFollow>().isActive = false;
        // Parenting the camera and player to the moving parent makes them travel with it while
        // Update translates it.
        GameObject.Find("Main Camera").transform.parent = transform.parent;
        
        GameObject.Find("Main Camera").transform.localPosition = new Vector3(0, 0, -10);

        player.transform.parent = transform.parent;

        player.GetComponent<PolygonCollider2D>().enabled = false;
        leftRocket.GetComponentInChildren<BoxCollider2D>().enabled = false;
        rightRocket.GetComponentInChildren<BoxCollider2D>().enabled = false;

        transform.parent.position += (Vector3)startOffset;

        StartCoroutine("SlowDown");
	}
	
	// Update is called once per frame
	void Update () {
        if (isSlowing)
        {
            // The hand-back happens on the frame the speed goes below zero. Clamping to 0 and
            // clearing isSlowing make Disassemble run once.
            if (currentSpeed < 0)
            {
                currentSpeed = 0;
                isSlowing = false;

                Disassemble();
            }
            else if (currentSpeed > 0)
            {
                currentSpeed -= deceleration * Time.deltaTime;
            }
        }

        if (currentSpeed > 0)
        {
            // Translate uses the parent's local space, so right follows the parent's rotation.
            transform.parent.Translate(Vector3.right * currentSpeed * Time.deltaTime);
        }
	}

    IEnumerator SlowDown()
    {
        yield return new WaitForSeconds(3);
        leftRocketAnim.SetBool("canDisassemble", true);
        rightRocketAnim.SetBool("canDisassemble", true);

        isSlowing = true;

        ParticleSystem[] particlesLeft = leftRocket.GetComponentsInChildren<ParticleSystem>();
        ParticleSystem[] particlesRight = rightRocket.GetComponentsInChildren<ParticleSystem>();
        // Both rockets' particle systems are merged into one array so a single loop can stop their
        // emission.
        ParticleSystem[] particles = new ParticleSystem[particlesLeft.Length + particlesRight.Length];
        particlesLeft.CopyTo(particles, 0);
        particlesRight.CopyTo(particles, particlesLeft.Length);

        for (int i = 0; i < particles.Length; i++)
        {
            particles[i].enableEmission = false;
        }

        yield return new WaitForSeconds(2);

        // The rockets get physics only at this point. Zero gravity and light drag let them drift
        // apart and slowly settle, the left one pushed up and spun one way, the right one pushed
        // down and spun the other.
        leftRocket.AddComponent<Rigidbody2D>();
        leftRocket.GetComponent<Rigidbody2D>().AddForce(Vector2.up * 300);
        leftRocket.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 400);
        leftRocket.GetComponent<Rigidbody2D>().gravityScale = 0f;
        leftRocket.GetComponent<Rigidbody2D>().AddTorque(100);
        leftRocket.GetComponent<Rigidbody2D>().drag = 0.5f;
        leftRocket.GetComponent<Rigidbody2D>().angularDrag = 0.5f;

        rightRocket.AddComponent<Rigidbody2D>();
        rightRocket.GetComponent<Rigidbody2D>().AddForce(-Vector2.up * 300);
        rightRocket.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 400);
        rightRocket.GetComponent<Rigidbody2D>().gravityScale = 0f;
        rightRocket.GetComponent<Rigidbody2D>().AddTorque(-100);
        rightRocket.GetComponent<Rigidbody2D>().drag = 0.5f;
        rightRocket.GetComponent<Rigidbody2D>().angularDrag = 0.5f;

        yield return new WaitForSeconds(1);
    }

    void Disassemble()
    {
        // Reverses the setup from Start: the camera leaves the parent and follows again, and the
        // player is reparented under BackgroundController.
        GameObject.Find("Main Camera").GetComponent<SmoothCameraFollow>().isActive = true;
        GameObject.Find("Main Camera").transform.parent = null;

        player.transform.parent = GameObject.Find("BackgroundController").transform;

        player.GetComponent<PolygonCollider2D>().enabled = true;
        leftRocket.GetComponentInChildren<BoxCollider2D>().enabled = true;
        rightRocket.GetComponentInChildren<BoxCollider2D>().enabled = true;

        playerController.canMove = true;
    }
}
