/*
 * Runs the departure sequence. When the player enters this trigger, its movement is locked. Update
 * then eases it over dockTime seconds from its current pose to the DockTarget child's position and
 * a -90 degree Z rotation. After that it turns the thrusters off and tells both rocket animators
 * to close. Once the left rocket's animator reaches Base Layer.Thrusting, the rocket particles
 * start, the player and camera are parented to this object's parent, colliders go off, and the
 * parent accelerates right up to maxSpeed. GoToMapTimer loads the Map scene after hyperdriveTime
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class HyperdriveStationExit : MonoBehaviour {

    public GameObject leftRocket;
    public GameObject rightRocket;

    public float dockTime;
    public float hyperdriveTime;

    public float maxSpeed;

    /// <summary>
    /// Counts the seconds into the docking move and is reset to 0 when the move ends.
    /// </summary>
    private float curTime;

    private Vector3 startPos;
    private Vector3 endPos;

    private Quaternion startRot;
    private Quaternion endRot;

    private GameObject player;
    private PlayerController playerController;
    private ThrusterParticlesController thrusters;

    private bool movePlayer;

    private Animator leftRocketAnim;
    private Animator rightRocketAnim;

    private bool areParticlesActive;
    private bool isBlastingOff;
    public float acceleration;
    public float currentSpeed;

	// Use this for initialization
	void Start () {
        player = MultiTags.FindWithMultiTag("Player");
        playerController = player.GetComponent<PlayerController>();

        thrusters = GameObject.Find("Thrusters").GetComponent<ThrusterParticlesController>();

        // The world position is read once in Start, so the docking target is fixed where
        // DockTarget was at that moment.
        endPos = transform.Find("DockTarget").transform.position;
        endRot = new Quaternion();
        endRot.eulerAngles = new Vector3(0, 0, -90);

        leftRocketAnim = leftRocket.GetComponentInChildren<Animator>();
        rightRocketAnim = rightRocket.GetComponentInChildren<Animator>();

        areParticlesActive = false;
        isBlastingOff = false;
	}
	
	// Update is called once per frame
	void Update () {
        if (movePlayer)
        {
            curTime += Time.deltaTime;

            if (curTime <= dockTime)
            {
                float normalTime = curTime / dockTime;
                // This is smootherstep, 6t^5 - 15t^4 + 10t^3, which starts and ends at zero speed.
                // For example, t = 0.25 gives 0.25^3 * 6.625, about 0.104, and t = 0.5 gives 0.5.
                normalTime = normalTime * normalTime * normalTime * (normalTime * (6f * normalTime - 15f) + 10f);
                player.transform.position = Vector3.Lerp(startPos, endPos, normalTime);
                player.transform.rotation = Quaternion.Lerp(startRot, endRot, normalTime);
            }
            else
            {
                curTime = 0;
                movePlayer = false;

                thrusters.SetThrusterMode(ThrusterMode.None);

                leftRocketAnim.SetBool("canClose", true);
                rightRocketAnim.SetBool("canClose", true);
            }
        }
        else
        {
            // This check runs every frame while the player is not docking. The flag makes the
            // launch setup below run only once.
            if (!areParticlesActive)
            {
                if (leftRocketAnim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.Thrusting"))
                {
                    areParticlesActive = true;
                    isBlastingOff = true;

                    ParticleSystem[] particlesLeft = leftRocket.GetComponentsInChildren<ParticleSystem>();
                    ParticleSystem[] particlesRight = rightRocket.GetComponentsInChildren<ParticleSystem>();
                    ParticleSystem[] particles = new ParticleSystem[particlesLeft.Length + particlesRight.Length];
                    particlesLeft.CopyTo(particles, 0);
                    particlesRight.CopyTo(particles, particlesLeft.Length);

                    for (int i = 0; i < particles.Length; i++)
                    {
                        particles[i].enableEmission = true;
                        particles[i].Play();
                    }

                    GameObject.Find("Main Camera").GetComponent<SmoothCameraFollow>().isActive = false;
                    GameObject.Find("Main Camera").transform.parent = transform.parent;

                    player.transform.parent = transform.parent;

                    player.GetComponent<PolygonCollider2D>().enabled = false;
                    leftRocket.GetComponentInChildren<BoxCollider2D>().enabled = false;
                    rightRocket.GetComponentInChildren<BoxCollider2D>().enabled = false;

                    StartCoroutine("GoToMapTimer");
                    // Returning here means acceleration begins on the next frame.
                    return;
                }
            }

            if (isBlastingOff)
            {
                // Speed rises by acceleration per second and is clamped once it passes maxSpeed.
                // For example, acceleration 5 and maxSpeed 20 reach the cap in about 4 seconds.
                if (currentSpeed > maxSpeed)
                {
                    currentSpeed = maxSpeed;
                }
                else if (currentSpeed < maxSpeed)
                {
                    currentSpeed += acceleration * Time.deltaTime;
                }

                transform.parent.Translate(Vector3.right * currentSpeed * Time.deltaTime);
            }
        }
	}

    IEnumerator GoToMapTimer()
    {
        yield return new WaitForSeconds(hyperdriveTime);

        Application.LoadLevel("Map");
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // The pose is captured on entry so the eased move starts exactly where the player is.
        if (other.gameObject.HasTag("Player"))
        {
            playerController.canMove = false;

            startPos = player.transform.position;
            startRot = player.transform.rotation;

            movePlayer = true;

            thrusters.SetThrusterMode(ThrusterMode.Normal);
        }
    }
}
