/*
 * Moves a projectile in a straight line each physics step and turns its sprite to face its travel
 * direction. It hurts the player on trigger contact. A non-player spear that meets a hard surface
 * or weak point is knocked back spinning. Init, run from Start, can build a child collider that
 * breaks destructibles, and it starts DeathTimer; once that fires on a non-player spear,
 * FixedUpdate fades the sprite and destroys the object. originalLaunchTimer grows each step and
 * blocks deflection for the first 0.2 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BaseProjectile : MonoBehaviour
{
    public float damage;
    public float speed;
    public float timeToDeath;
    public float knockBack;
    public float deathFadeSpeed; // between 0-1, to destroy, the other being completely transparent
    public bool isPiercing;
    [HideInInspector]
    public Vector2 direction;
    public bool isPlayerSpear;
    public bool isAsteroid;

    private bool isDying;
    private SpriteRenderer sprite;
    private float lerpTracker;
    [HideInInspector]
    public PlayerController playerController;
    public bool duplicateBoxCollider;
    public GameObject parent;
    public bool isInDesertBiome;
    public bool isInJungleBiome;
    public bool isInNetherBiome;
    
    public bool isInCrystalBiome = true; // Crystal Dragon should always be in the crystal biome

    /// <summary>
    /// Cleared on deflection, so the rigidbody's forces move the spear afterward instead of
    /// FixedUpdate.
    /// </summary>
    [HideInInspector]
    public bool isMoving = true;

    /// <summary>
    /// Seconds since launch, counted in FixedUpdate; deflection waits until this passes 0.2.
    /// </summary>
    [HideInInspector]
    public float originalLaunchTimer;

    /// <summary>
    /// Waits timeToDeath seconds once, then marks only non-player spears as dying; player spears
    /// never start fading from here.
    /// </summary>
    public IEnumerator DeathTimer()
    {
        yield return new WaitForSeconds(timeToDeath);

        if (!isPlayerSpear)
        {
            isDying = true;
        }
    }

    void Start()
    {
        Init();
    }

    public virtual void Init()
    {
        // Finds the player by the object name "Player" and caches its PlayerController for the
        // damage and invulnerability checks in OnTriggerEnter2D.
        playerController = GameObject.Find("Player").gameObject.GetComponent<PlayerController>();
        // The duplicate is a separate physical child body on layer 13 with the same box size, mass
        // 80 and no gravity, so its collisions reach CollisionImpactProjectile.
        if (duplicateBoxCollider)
        {
            GameObject collisionObj = new GameObject();
            BoxCollider2D bc2d = collisionObj.AddComponent<BoxCollider2D>();
            collisionObj.transform.parent = transform;
            collisionObj.transform.position = transform.position;
            collisionObj.AddComponent<Rigidbody2D>();
            collisionObj.GetComponent<Rigidbody2D>().mass = 80.0f;
            collisionObj.GetComponent<Rigidbody2D>().gravityScale = 0;
            collisionObj.AddComponent<CollisionImpactProjectile>();
            collisionObj.layer = 13;

            bc2d.size = GetComponent<BoxCollider2D>().size;
            CollisionImpactProjectile cip = collisionObj.GetComponent<CollisionImpactProjectile>();
            // Biome flags are passed on in the order crystal, jungle, nether, desert; since
            // isInCrystalBiome defaults to true, the crystal branch wins unless it is turned off,
            // and if no flag is set the child keeps all four false.
            if (isInCrystalBiome)
            {
                cip.isInCrystalBiome = true;
                cip.isInDesertBiome = false;
                cip.isInJungleBiome = false;
                cip.isInNetherBiome = false;
            }
            else if (isInJungleBiome)
            {
                cip.isInCrystalBiome = false;
                cip.isInDesertBiome = false;
                cip.isInJungleBiome = true;
                cip.isInNetherBiome = false;
            }
            else if (isInNetherBiome)
            {
                cip.isInCrystalBiome = false;
                cip.isInDesertBiome = false;
                cip.isInJungleBiome = false;
                cip.isInNetherBiome = true;
            }
            else if(isInDesertBiome)
            {
                cip.isInCrystalBiome = false;
                cip.isInDesertBiome = true;
                cip.isInJungleBiome = false;
                cip.isInNetherBiome = false;
            }
            collisionObj.name = "Collision Collider";
        }
        sprite = GetComponent<SpriteRenderer>();
        // The timer starts at Init, so timeToDeath counts from spawn.
        StartCoroutine("DeathTimer");
    }

    void FixedUpdate()
    {
        if (isMoving)
        {
            // Time.deltaTime here is the fixed step; with speed 10 and a 0.02 s step the
            // projectile moves 0.2 units per step, and because direction is not normalised here
            // its length also scales the distance.
            transform.position += (Vector3)direction * speed * Time.deltaTime;
            if (!isAsteroid)
            {
                Vector3 tempRotVec = this.transform.eulerAngles;
                // Atan2 gives the travel angle from +x, and subtracting 90 points the sprite's up
                // axis along it; for example, direction (0,1) gives 0° and (1,0) gives -90°.
                tempRotVec.z = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90f;
                this.transform.eulerAngles = tempRotVec;
            }
        }

        // Handles death fading for deflected spears
        if (isDying && sprite)
        {
            Color tempSpriteColor = sprite.color;
            // Alpha moves a fraction deathFadeSpeed*dt toward 0 each step, so it eases out instead
            // of dropping linearly.
            tempSpriteColor.a = Mathf.Lerp(tempSpriteColor.a, 0, deathFadeSpeed * Time.deltaTime);
            sprite.color = tempSpriteColor;
            // lerpTracker sums the same fractions to end the fade: with deathFadeSpeed 0.5 and a
            // 0.02 s step it gains 0.01 per step, so the object is destroyed after 100 steps,
            // about 2 seconds. A deathFadeSpeed of 0 leaves it at 0, which meets the <= 0 test and
            // destroys the object at once.
            lerpTracker += deathFadeSpeed * Time.deltaTime;
            if (lerpTracker >= 1 || lerpTracker <= 0)
            {
                Destroy(this.gameObject);
            }
        }
        originalLaunchTimer += Time.deltaTime * 1;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // After a hit lands, the invulnerability timer is reset to the full window, so later
        // contacts are ignored while it stays above zero.
        if (MultiTagsHelperMethods.HasTag(other.gameObject, "Player") && !isPlayerSpear && playerController.recieveDamageTimer <= 0)
        {
            playerController.TakeDamage(damage);
            playerController.recieveDamageTimer = playerController.recieveDamageInvulnerabilityTimer;
            // This local hides the direction field only inside this block; it points from
            // projectile to player for knockback, and the deflect branch below still uses the
            // field.
            Vector3 direction = other.transform.position - transform.position;
            playerController.TakeKnockBack(direction, knockBack);
        }

        // Controls deflect for spears
        if (MultiTagsHelperMethods.HasTag(other.gameObject, "HardSurface") && originalLaunchTimer > 0.2f && !isPlayerSpear ||
            MultiTagsHelperMethods.HasTag(other.gameObject, "WeakPoint") && originalLaunchTimer > 0.2f && !isPlayerSpear)
        {
            // Contacts in the first 0.2 s after launch don't deflect, and player spears never
            // deflect here.
            isMoving = false;
            timeToDeath = 2.0f;
            float force = UnityEngine.Random.Range(100, 300);
            // Pushes back against the travel direction with a random whole force from 100 to 299.
            GetComponent<Rigidbody2D>().AddForce(-direction.normalized * force);
            // Integer Random.Range excludes its max, so this is 0 or 1, choosing spin either way
            // about evenly.
            float torqueTemp = UnityEngine.Random.Range(0, 2);
            if (torqueTemp == 1)
            {
                torqueTemp = UnityEngine.Random.Range(300, 1500);
            }
            else
            {
                torqueTemp = UnityEngine.Random.Range(-300, -1500);
            }
            // With this collider off no more triggers fire, so a deflected spear can't hurt the
            // player or deflect again; unfreezing rotation lets the torque spin it.
            GetComponent<BoxCollider2D>().enabled = false; // turns off the collider
            GetComponent<Rigidbody2D>().freezeRotation = false;
            GetComponent<Rigidbody2D>().AddTorque(torqueTemp);
            // Put spear under the enemy's sprite
            gameObject.GetComponent<SpriteRenderer>().sortingOrder = -10;
            gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "Default";
        }
    }
}
