/*
 * Spawns a fireball that spirals outward around a followed object, then destroys it and itself
 * after a set lifetime. Start finds the target and instantiates the fireball as a child. Update
 * snaps this object onto the target and places the fireball on a growing circle around it. If the
 * followed AI dies, the object follows itself and stays in place.
 */
using UnityEngine;

public class FireEnchantedBehavior : MonoBehaviour
{
    public GameObject targetFollow;
    public bool isPlayer = false;
    public GameObject fireball;
    GameObject spawnedFireball;
    private float xPos;
    private float yPos;
    private float circleGrowSpeed;
    private float circleSize;
    private float deathTimer;
    private float circleTravelSpeed;
    private float reducer;
    public bool isBoss = false;
    private bool flipThis;
    BasePathFindingAI deadAI;
    private float slowSpeed = 3;

    void Start()
    {
       if(isPlayer == true)
        {
            targetFollow = GameObject.Find("Player");
        }
        if(targetFollow.name != "Player")
        {
            deadAI = targetFollow.GetComponent<BasePathFindingAI>();
        }
        // Equal bounds make these fixed values of 0.1 and 1.7.
        circleGrowSpeed = Random.Range(.1f, .1f);
        circleTravelSpeed = Random.Range(1.7f, 1.7f);
        spawnedFireball = Instantiate(fireball, targetFollow.transform.position, Quaternion.identity) as GameObject;
        spawnedFireball.transform.SetParent(transform);
        circleSize = 0;
        // Starting at 1 keeps reducer above zero for the division in the angle.
        deathTimer = 1;
        if(isBoss)
        {
            spawnedFireball.transform.localScale *= 1.5f;
        }
    }

    void Update()
    {
        if (targetFollow.name != "Player")
        {
            if (deadAI.isDead)
            {
                targetFollow = gameObject;
            }
        }
        if (targetFollow)
        {
            transform.position = targetFollow.transform.position;
        }
        deathTimer += Time.deltaTime;
        reducer = deathTimer / 3;
        // Angle is deathTimer minus 5.1/reducer, e.g. deathTimer 1.5 gives 1.5 - 10.2 = -8.7;
        // radius is circleSize/3.
        xPos = Mathf.Sin(deathTimer + 3 * (-circleTravelSpeed / reducer)) * circleSize / slowSpeed;
        yPos = Mathf.Cos(deathTimer + 3 * (-circleTravelSpeed / reducer)) * circleSize / slowSpeed;
        // Zero deltaTime, such as when paused, leaves the fireball where it is.
        if (Time.deltaTime != 0)
        {
            spawnedFireball.transform.position = new Vector2(transform.position.x + xPos, transform.position.y + yPos);
        }
        // Growth is per frame, so the radius depends on frame rate.
        circleSize += circleGrowSpeed;

        // The timer starts at 1, so normal fireballs last about 7 seconds and boss ones about 15.
        if (isBoss == false)
        {
            if (deathTimer > 8)
            {
                Destroy((spawnedFireball.gameObject));
                Destroy(gameObject);
            }
                
        }
        else if (deathTimer > 16)
        {
            Destroy((spawnedFireball.gameObject));
            Destroy(gameObject);
        }

    }
}
