/*
 * Per-piece behaviour for foreground structures. While the generator places pieces, the piece's
 * trigger reports overlaps through isColliding; one second after Start it spawns random lights and
 * starts a self-restarting tick. Every 0.1 to 0.2 s the tick turns the piece's colliders, nav
 * obstacle, destructible sprite and renderer on within 20 units of the player and off beyond that,
 * and shows the minimap icon only within 50 units. A sonar sweep trigger sets the icon back to
 * full opacity and restarts its fade.
 */
using UnityEngine;
using System.Collections;
using Destructible2D;

public class ResetProceduralStructure : MonoBehaviour
{
    /// <summary>
    /// Set when the piece touches another structure, the player or a border line;
    /// ProceduralLevelGeneration reads it 0.1 s after placement.
    /// </summary>
    public bool isColliding = false;
    public float distance;
    public Transform playerTransform;
    public PolyNavObstacle navObstacle;
    public Collider2D spriteCollider;
    /// <summary>
    /// The generator rolls the number of attachments per pass between 1 and this value.
    /// </summary>
    public int objectSize = 1;

    public Transform[] lightLocations;
    /// <summary>
    /// One flag per light location, so no location gets two lights.
    /// </summary>
    private bool[] lightsHit;
    public int maxNumberOfLights = 3;
    public GameObject[] lightSprites;
    /// <summary>
    /// Starts false, so the first tick within 20 units enables everything, while pieces beyond 20
    /// units keep the colliders that Start disabled.
    /// </summary>
    public bool obstaclesOn = false;

    private Collider2D physicsColliders;
    private Collider2D structureCollider;

    public Transform miniMapIcon;
    /// <summary>
    /// At 60 fps this removes about 1.1% of the remaining alpha per frame, so alpha falls from 1 to
    /// 0.1 in roughly 3.5 s.
    /// </summary>
    private float iconChangeSpeed = 0.65f;
    /// <summary>
    /// Tells a running fade to stop when a sweep restarts it.
    /// </summary>
    private bool breakMiniMapLoop;
    private Color originalColor;

    private PolygonCollider2D thisCollider;
    private MeshRenderer thisSprite;
    private D2dDestructible thisDestroSprite;
    private PlayerController playerController;

    void Start()
    {
        StartCoroutine("InitiliazeTime");
        structureCollider = GetComponent<Collider2D>();
        // Requires a child named Collider that has a Collider2D; both physics colliders stay off
        // until a tick finds the player within 20 units.
        physicsColliders = transform.Find("Collider").GetComponent<Collider2D>();
        physicsColliders.enabled = false;
        spriteCollider.enabled = false;
        thisDestroSprite = GetComponent<D2dDestructible>();
        thisSprite = GetComponent<MeshRenderer>();
        StartCoroutine("FadeMiniMapIcon");
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.HasTag("Structure") || collider.gameObject.HasTag("Player") || collider.gameObject.HasTag("BorderLine"))
        {
            isColliding = true;
        }
        if (collider.gameObject.HasTag("SonarSweep"))
        {
            Color mini = miniMapIcon.GetComponent<Renderer>().material.color;
            mini.a = 1;
            breakMiniMapLoop = true;
            miniMapIcon.GetComponent<Renderer>().material.color = mini;
            miniMapIcon.position = transform.position;
            miniMapIcon.rotation = transform.rotation;
            StartCoroutine("FadeMiniMapIcon");

        }
    }

    private bool waitTimer;

    IEnumerator FadeMiniMapIcon()
    {
        // This delay leaves breakMiniMapLoop true long enough for a fade that is already running
        // to see it and exit before the flag is cleared.
        yield return new WaitForSeconds(0.1f);
        breakMiniMapLoop = false;
        Color start = miniMapIcon.GetComponent<Renderer>().material.color;
        Color end = new Color(start.r, start.g, start.b, 0);
        while(miniMapIcon.GetComponent<Renderer>().material.color.a >= .1f)
        {
            if(breakMiniMapLoop)
            {
                break;
            }
            // Lerps toward transparent by a fraction scaled by frame time, so alpha decays
            // exponentially and the loop ends once it drops below 0.1.
            start = Color.Lerp(start, end, iconChangeSpeed * Time.deltaTime);
            miniMapIcon.GetComponent<Renderer>().material.color = start;
            yield return 0;
        }
    }

    //Need to wait for the player to instantiate
    IEnumerator InitiliazeTime()
    {
        yield return new WaitForSeconds(1);
        if (playerTransform == null)
        {
            playerTransform = GameObject.Find("Player").transform;
        }
        playerController = playerTransform.GetComponent<PlayerController>();
        CreateLights();
        StartCoroutine("UpdateCoroutine");

        yield return new WaitForSeconds(6);
        // Seven seconds after Start, sprite hiding is allowed and the placement trigger is
        // switched off; the tick turns the trigger back on within 20 units.
        waitTimer = true;
        structureCollider.enabled = false;
        yield return new WaitForSeconds(2);
        // This one-off check hides pieces that were never near the player, since the tick hides
        // the sprite only when obstaclesOn is true.
        float playerDistance = Vector2.Distance(playerTransform.position, transform.position);
        if (playerDistance > 20)
        {
            thisSprite.enabled = false;
        }
        if (playerDistance > 50)
        {
            miniMapIcon.gameObject.SetActive(false);
        }
    }

    private void CreateLights()
    {
        if (maxNumberOfLights > 0)
        {
            // The int overload excludes the bound, so with 3 the roll is 0 to 2, and the loop
            // below places roll + 1 lights, that is 1 to 3.
            maxNumberOfLights = Random.Range(0, maxNumberOfLights);
            lightsHit = new bool[lightLocations.Length];

            // lightLocations must hold at least that many entries, because a used location is
            // retried with i-- rather than skipped.
            for (int i = 0; i <= maxNumberOfLights; i++)
            {
                int randomLocations = Random.Range(0, lightLocations.Length);
                int randomSprites = Random.Range(0, lightSprites.Length);
                if (!lightsHit[randomLocations])
                {
                    GameObject light = Instantiate(lightSprites[randomSprites], lightLocations[randomLocations].position, lightLocations[randomLocations].rotation) as GameObject;
                    lightsHit[randomLocations] = true;
                    // Parented to the piece so lights move, rotate and are destroyed with it.
                    light.transform.parent = this.transform;
                }
                else
                {
                    i--;
                }
            }
        }
    }

    IEnumerator UpdateCoroutine()
    {
        // A fresh interval is drawn each tick, which spreads the pieces' ticks over different
        // frames.
        float randomUpdateTime = Random.Range(.1f, .2f);
        float playerDistance = Vector2.Distance(playerTransform.position, transform.position);

        if (playerDistance > 20 && playerController.battlingKingfish)
        {
            // Deactivating the object also stops this coroutine chain.
            this.gameObject.SetActive(false);
        }
        // A distance of exactly 20 matches neither branch and leaves the state as it is.
        if (playerDistance > 20 && obstaclesOn)
        {
            if (navObstacle != null)
            {
                navObstacle.enabled = false;
            }
            
            if(waitTimer)
            {
            	thisSprite.enabled = false;
            }
            thisDestroSprite.enabled = false;
            if(spriteCollider != null)
            {
                spriteCollider.enabled = false;
            }
            
            if(physicsColliders != null)
            {
                physicsColliders.enabled = false;
            }
            
            obstaclesOn = false;
            structureCollider.enabled = false;
        }
        else if (playerDistance < 20 && !obstaclesOn)
        {
            if (navObstacle != null)
            {
                navObstacle.enabled = true;
            }
            
            if(spriteCollider != null)
            {
                spriteCollider.enabled = true;
            }
            
            if(physicsColliders != null)
            {
                physicsColliders.enabled = true;
            }
            
            obstaclesOn = true;
            thisDestroSprite.enabled = true;
            thisSprite.enabled = true;
            structureCollider.enabled = true;
        }


        if (playerDistance < 50 && !miniMapIcon.gameObject.activeSelf)
        {
            miniMapIcon.gameObject.SetActive(true);
        }
        else if (playerDistance > 50 && miniMapIcon.gameObject.activeSelf)
        {
            miniMapIcon.gameObject.SetActive(false);
        }

        if (playerController != null && playerController.levelOver)
        {
            // At level end the sprite is forced visible on every tick.
            thisSprite.enabled = true;
        }

        yield return new WaitForSeconds(randomUpdateTime);
        // Restarts itself by name instead of looping, so each tick runs as a new coroutine.
        StartCoroutine("UpdateCoroutine");

    }
}
