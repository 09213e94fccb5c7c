/*
 * Spawns a poison ball as a child of this object and moves it along direction at 10 units per
 * second in its local space. Once more than six seconds have passed, it destroys both.
 */
using UnityEngine;

public class PoisonEnchantedBehavior : MonoBehaviour
{
    public GameObject poisonBall;
    GameObject spawnedPoisonball;
    public Vector3 direction;
    private float speed;
    private float xPos;
    private float yPos;
    private float deathTimer;

	void Start ()
    {
        speed = 10f;
        spawnedPoisonball = Instantiate(poisonBall, transform.position, Quaternion.identity) as GameObject;
        spawnedPoisonball.transform.SetParent(transform);

        deathTimer = 0;
	}
	
	void Update ()
    {
        deathTimer += Time.deltaTime;
        // The ball may already have been destroyed elsewhere, so it is checked before moving.
        if(spawnedPoisonball)
        {
            spawnedPoisonball.transform.Translate(direction * speed * Time.deltaTime);
        }
        
        if (deathTimer > 6)
        {
            if(spawnedPoisonball)
                Destroy((spawnedPoisonball.gameObject));
            Destroy(gameObject);
        }
    }
}
