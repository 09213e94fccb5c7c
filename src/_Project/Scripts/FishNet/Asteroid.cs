/*
 * Launches a 2D rigidbody toward the object named "Player" with a random force and spin, launches
 * it again whenever it comes fully to rest, and destroys it once it has lived long enough and is
 * far from the player. Init runs from Start and is public, so it can also be called again later;
 * it needs a "Player" object in the scene and a Rigidbody2D on this object.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class Asteroid : MonoBehaviour
{
    public float minScale = 0.5f;
    public float maxScale = 1f;
    public float particleToggleThreshold = 1f;
    public float randomness = 0.5f;
    public int minForce = 10;
    public int maxForce = 200;
    public int minTorque = 25;
    public int maxTorque = 200;
    private bool areParticlesOn = true;

    public float asteroidSpread = 0.5f;
    public float knockBackAmount = 1000;

    ParticleSystem[] particles;
    Transform player;
    float lifeTimer = 0;

    void Start()
    {
        Init();
    }

    public void Init()
    {
        player = GameObject.Find("Player").transform;

        // The int overload of Random.Range excludes the upper bound, so the defaults give forces
        // 10 to 199 and torques 25 to 199.
        int amount = Random.Range(minForce, maxForce);
        int torqueAmount = Random.Range(minTorque, maxTorque);

        Vector2 direction = player.transform.position - transform.position;
        randomness = Random.Range(-randomness, randomness);
        // The random value r shifts the aim by (+r, -r) before normalizing, so the asteroid heads
        // near the player rather than straight at it; for example r = 0.3 adds 0.3 to x and
        // subtracts 0.3 from y.
        direction = new Vector2(direction.x + randomness, direction.y - randomness);


        // Only the direction is kept after normalizing, so the push strength comes from amount
        // alone, whatever the distance.
        GetComponent<Rigidbody2D>().AddForce(amount * direction.normalized);
        GetComponent<Rigidbody2D>().AddTorque(torqueAmount);
        particles = GetComponentsInChildren<ParticleSystem>();
    }

    /// <summary>
    /// Rotates v counter-clockwise by the given angle with the 2D rotation formula; for example,
    /// (1, 0) turned by π/2 becomes (0, 1).
    /// </summary>
    public Vector2 RotateVector(Vector2 v, float radians)
    {
        var ca = Mathf.Cos(radians);
        var sa = Mathf.Sin(radians);
        Vector2 newVector = new Vector2()
        {
            x = v.x * ca - v.y * sa,
            y = v.x * sa + v.y * ca
        };
        return newVector;
    }

    public void Update()
    {
        // Only an exact zero velocity triggers a new launch; this launch aims straight at the
        // player, with no offset.
        if (GetComponent<Rigidbody2D>().velocity == Vector2.zero)
        {
            int amount = Random.Range(minForce, maxForce);
            int torqueAmount = Random.Range(minTorque, maxTorque);

            Vector2 direction = player.transform.position - transform.position;
            randomness = Random.Range(-randomness, randomness);

            GetComponent<Rigidbody2D>().AddForce(amount * direction.normalized);
            GetComponent<Rigidbody2D>().AddTorque(torqueAmount);
        }
        lifeTimer = lifeTimer + Time.deltaTime * 1f;
        // After 100 seconds of scaled time, the distance check runs every frame, so an asteroid
        // near the player survives until it drifts more than 20 units away.
        if (lifeTimer >= 100)
        {
            if (Vector2.Distance(player.transform.position, transform.position) > 20)
            {
                Destroy(this.gameObject);
            }
        }
    }
}
