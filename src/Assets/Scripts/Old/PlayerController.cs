/*
 * Drives the player ship each frame: it reads movement and boost input, turns the ship and its
 * torso, and feeds acceleration and a speed cap into the Rigidbody2D. It also applies harpoon
 * tension, a soft map border, knockback, frost, poison, stun and damage with a short
 * invulnerability window. Update runs Movement (which sets inputDir, euler, accel and
 * currentMaxSpeed) before PlayerUpdate, which uses those values to change velocity and then clears
 * inputDir. Coroutines started by name handle timed states such as level start, deceleration after
 * a boost and status effects. PlayerData copies health, max health and credits from the controller
 * found by name and later writes them back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Most timers here count down by Time.deltaTime while they are at or above zero, so "expired"
/// means a small negative value rather than exactly zero.
/// </summary>
public class PlayerController : MonoBehaviour {
    [HideInInspector]
    public Vector2 inputDir;

    /// <summary>
    /// Working copy of transform.eulerAngles; Movement changes its z and writes it back, and
    /// PlayerUpdate reads z to get the thrust heading.
    /// </summary>
    private Vector3 euler;
    [SerializeField]
    public float acceleration;
    [HideInInspector]
    public float accel;
    [SerializeField]
    private float decceleration;
    public float maxSpeed;
    [HideInInspector]
    public float currentMaxSpeed;
    [SerializeField]
    private float brakeDrag;
    /// <summary>
    /// Drag the Rigidbody2D had at Start; it is restored whenever there is input, and brakeDrag
    /// replaces it when there is none.
    /// </summary>
    private float startDrag;
    [SerializeField]
    private float turnSpeed;
    /// <summary>
    /// Base turn speed saved at Start; boost tiers 2 and 3 overwrite turnSpeed, and
    /// DecceleratePlayer puts this value back.
    /// </summary>
    private float tempTurnSpeed;
    [SerializeField]
    public float boostCooldown = 5;

    [SerializeField]
    private float boostAcceleration;
    [SerializeField]
    private float boostMaxSpeed;

    [SerializeField]
    private float boost2Acceleration;
    [SerializeField]
    private float boost2MaxSpeed;

    [SerializeField]
    private float boost3Acceleration;
    [SerializeField]
    private float boost3MaxSpeed;

    /// <summary>
    /// Seconds the boost button has been held; 0.25 s raises the boost to tier 2 and 0.75 s raises
    /// it to tier 3.
    /// </summary>
    private float boostHoldDownTimer;
    private float boostLength;
    /// <summary>
    /// Time left in the current boost; each tier sets it to a multiple of boostLength (0.3 s),
    /// giving 0.3, 0.6 and 1.05 s.
    /// </summary>
    private float tempBoostLength;
    public bool isBoosting;
    /// <summary>
    /// Boost charges, refilled one per boostCooldown up to 3; each boost tier reached costs one
    /// charge.
    /// </summary>
    public float boostCharges;
    [HideInInspector]
    public float tempBoostCooldown;
    /// <summary>
    /// Short lockout (0.1 s) after a boost press so that a second press straight after it does not
    /// start another boost.
    /// </summary>
    private float boostClickTimer;
    private bool boost2;
    private bool boost3;
    /// <summary>
    /// Fractional bonus on boost acceleration and max speed: 0.2 makes each tier 1.2 times its base
    /// value.
    /// </summary>
    [HideInInspector]
    public float boostModifier;
    /// <summary>
    /// Fraction of incoming damage ignored: with 0.25, a 20 damage hit removes 15 health.
    /// </summary>
    public float damageReduction;

    public float health = 100;
    public float maxHealth = 100;

    private Vector2 aimDirection;
    private Transform playerTorso;
    private GameObject boosterCollider;

    [HideInInspector]
    public bool isHarpooning;
    private float harpoonDistanceX;
    private float harpoonDistanceY;
    [HideInInspector]
    public GameObject harpoon;
    [HideInInspector]
    public GameObject harpoonTarget;
    public float harpoonTension;

    [HideInInspector]
    public float credits;
    [HideInInspector]
    public float lure;
    [HideInInspector]
    public float goalLure;
    /// <summary>
    /// Invulnerability countdown; TakeDamage ignores all hits while it is above zero and sets it to
    /// 2 after a hit that does not kill.
    /// </summary>
    [HideInInspector]
    public float recieveDamageTimer;
    public float recieveDamageInvulnerabilityTimer;
    private BloodParticlesController blood;
    public ThrusterParticlesController thrusters;
    private bool isDead;

    public BaseShipRune[] shipRunes;

    [HideInInspector]
    public CameraFX cameraFX;

    public Rigidbody2D hair;

    private Vector3 pointBehindPlayer;

    [HideInInspector]
    public Rigidbody2D rigidBody2D;

    private float colliderHitTimer;

    private GameObject spawnDestructible;
    public GameObject crystalDestructible;
    public GameObject desertDestructible;
    public GameObject jungleDestructible;

    [HideInInspector]
    public Transform centralPoint;

    [HideInInspector]
    public bool extraBoostTime;

    private RectTransform controllerButtonPosition;
    private Transform forwardPoint;

    private bool boostActivated;

    [HideInInspector]
    public bool canMove = true;

    public bool isStunned;
    public bool isSlowed;

    /// <summary>
    /// Multiplier on acceleration and speed cap; 1 is normal speed, and freeze and stun subtract
    /// from it.
    /// </summary>
    [HideInInspector]
    public float slowAmount = 1;
    private float stunLength;
    /// <summary>
    /// While this is at or above zero, PlayerUpdate skips the speed clamp so that knockback force
    /// can push the ship past currentMaxSpeed.
    /// </summary>
    private float disableInputTimer;
    [HideInInspector]
    public int keys;

    public GameObject poisonParticles;
    public GameObject frostParticles;
    public GameObject stunParticles;

    [HideInInspector]
    public float bounty;

    private SpriteRenderer[] thisSpriteRenderers;

    public GameObject iceTrail;
    [HideInInspector]
    public float iceShardLife;

    public bool isBloodBoosting;

    [HideInInspector]
    public float iceTrailDamage;
    [HideInInspector]
    public float iceTrailLength;

    [HideInInspector]
    public bool guardianAngel;

    private float boost1TurnSpeed = 8;
    private float boost2TurnSpeed = 4;

    /// <summary>
    /// Extra knockback that builds during trigger contact and falls by 250 per second in Update.
    /// </summary>
    private float bonusPushAmount;

    /// <summary>
    /// Latch that makes LevelOver run only once, on the first frame levelOver is true.
    /// </summary>
    private bool levelOverCheck;

    [HideInInspector]
    public bool battlingKingfish;

    /// <summary>
    /// Audio clip paths that AudioManager registers on this object; Play calls elsewhere use the
    /// same strings.
    /// </summary>
    private string[] sfx = new string[]{
        "VO/Player/OldMan/Death",
        "VO/Player/OldMan/Pain",
        "VO/Player/OldMan/Harpoon_throw",
        "VO/Player/OldMan/Spear_throw",
        "ANM/Spear/Spear_throwWhoosh",
        "AMB/Space_drone",
        "ANM/Ship/Ship_impactHardSurface",
        "ANM/Ship/Ship_impactTakeDamage",
        "VFX/General/CrystalBiome_debris"
    };

    // Use this for initialization
    void Awake () {
        // Awake runs before any Start, so Global is set up before Start reads Global.playerData
        // and Global.currentLevelData.
        Global.Init();
    }

    /// <summary>
    /// Finds scene objects and child transforms by name, so it fails if any of them is renamed or
    /// missing. The Rigidbody2D must be fetched before its drag is saved.
    /// </summary>
    void Start () {
        controllerButtonPosition = GameObject.Find("ControllerCursor").GetComponent<RectTransform>();
        rigidBody2D = GetComponent<Rigidbody2D>();
        boosterCollider = transform.Find("BoostColliderSprite").gameObject;
        boosterCollider.GetComponent<Collider2D>().enabled = false;
        inputDir = new Vector2();
        startDrag = rigidBody2D.drag;
        currentMaxSpeed = maxSpeed;
        tempBoostCooldown = 0;
        playerTorso = transform.Find("Torso");
        boostLength = 0.3f;
        tempTurnSpeed = turnSpeed;
        // Sets health to full first; SendToPlayer below can then overwrite it with the health
        // carried over from the previous scene.
        health = maxHealth;
        thrusters = transform.Find("Thrusters").GetComponent<ThrusterParticlesController>();
        blood = transform.Find("Blood").GetComponent<BloodParticlesController>();
        cameraFX = GameObject.Find("Main Camera").GetComponent<CameraFX>();
        forwardPoint = transform.Find("ForwardPoint");

        // Waits for the loader before the level logic starts.
        StartCoroutine("BeginLevel");

        thisSpriteRenderers = GetComponentsInChildren<SpriteRenderer>();

        centralPoint = GameObject.Find("MapCentralPoint").transform;

        iceTrail = (GameObject) Resources.Load("PlayerFrost");

        // Carried-over stats are applied only after GrabFromPlayer has been called on the stored
        // data.
        if(Global.playerData.isInit)
        {
            Global.playerData.SendToPlayer();
        }

        // Chooses the debris prefab spawned when the boosting ship hits a destructible; any biome
        // other than Desert uses the crystal prefab.
        switch (Global.currentLevelData.biomeType)
        {
            case BiomeType.Crystal:
                spawnDestructible = crystalDestructible;
                break;
            case BiomeType.Desert:
                spawnDestructible = desertDestructible;
                break;
            default:
                spawnDestructible = crystalDestructible;
                break;
        }

        // In biome scenes the objective text takes the boss enum name with underscores turned into
        // spaces, so A_B is shown as A B.
        if (Application.loadedLevelName.Contains("Biome"))
        {
            var bossTextOutput = Global.currentLevelData.bossName.ToString().Replace("_", " ");
            GameObject.Find("Instructions").GetComponent<Text>().text = "Defeat " + bossTextOutput + " to claim your bounty!";
        }

        AudioManager.Generate(this.gameObject, sfx, true);
        AudioManager.Play(this.gameObject, "AMB/Space_drone");
        AudioManager.Generate(this.gameObject, sfx, true);
    }

    /// <summary>
    /// Polls every 5 seconds until Loader.hasStarted is true by starting itself again, and then
    /// begins the level once.
    /// </summary>
    private IEnumerator BeginLevel()
    {
        yield return new WaitForSeconds(5);
        if (Loader.hasStarted)
        {
            Global.BeginLevel();
            if(Application.loadedLevelName == "Tutorial")
            {
                GameObject.Find("BiomeController").GetComponent<TutorialController>().StartCoroutine(("StartTutorial"));
            }
            if (Application.loadedLevelName.Contains("Biome"))
            {
                StartCoroutine("HideObjective");
            }
        }
        else
        {
            StartCoroutine("BeginLevel");
        }
    }

    /// <summary>
    /// Hides the objective text 7 seconds after the level begins in a biome scene.
    /// </summary>
    IEnumerator HideObjective()
    {
        yield return new WaitForSeconds(7);
        GameObject.Find("Instructions").SetActive(false);
    }

    /// <summary>
    /// Starts as true, so unless another script clears it before the first Update, LevelOver runs
    /// on the first frame.
    /// </summary>
    public bool levelOver = true;

    void Update()
    {
        // LevelOver turns off the collider and sets canMove to false, and the latch stops it from
        // running again.
        if(levelOver && !levelOverCheck)
        {
            levelOverCheck = true;
            LevelOver();
        }

        // Decay for the knockback bonus built up in OnTriggerStay2D; at 250 per second a full 520
        // bonus fades in about 2 s.
        if(bonusPushAmount > 0)
        {
            bonusPushAmount -= Time.deltaTime * 250;
        }

        if (!isDead && canMove)
        {
            Movement();
            HealthChanges();
        }
        else
        {
            // When the ship is dead or locked, all velocity is zeroed every frame, including
            // velocity from physics pushes.
            rigidBody2D.velocity = new Vector2(0, 0);
        }

        if (iceShardLife > 0)
        {
            FrostTrail();
        }

        PlayerUpdate();
    }

    /// <summary>
    /// Uses the inputDir and euler that Movement set earlier in the same frame, and clears inputDir
    /// once it has been used.
    /// </summary>
    void PlayerUpdate()
    {
        if(canMove)
        {
            if (inputDir != Vector2.zero)
            {
                if (harpoonTarget == null)
                {
                    rigidBody2D.drag = startDrag;
                    // Thrust goes along the ship heading taken from euler.z rather than along the
                    // raw stick direction, so a turn bends the path gradually.
                    rigidBody2D.velocity += Mathg.GetHeading(euler.z * Mathf.Deg2Rad) * (accel * slowAmount) * Time.deltaTime;

                    // The clamp is skipped during knockback; otherwise the pushed velocity would
                    // be cut back to the cap at once.
                    if (disableInputTimer < 0)
                    {
                        rigidBody2D.velocity = Vector2.ClampMagnitude(rigidBody2D.velocity, currentMaxSpeed * slowAmount);
                    }
                    inputDir = Vector2.zero;
                }
                else if (harpoonTarget != null)
                {
                    rigidBody2D.drag = startDrag;
                    // While harpooned to a target, a quarter of the target's velocity is added
                    // (the Rigidbody velocity or the pathfinding velocity, depending on its mode),
                    // and the cap grows by a quarter of the target's max speed.
                    if (!harpoonTarget.GetComponent<BasePathFindingAI>().usingPathfinding)
                    {
                        rigidBody2D.velocity += Mathg.GetHeading(euler.z * Mathf.Deg2Rad) * (accel * slowAmount) * Time.deltaTime + (harpoonTarget.GetComponent<BasePathFindingAI>().rigidBody2D.velocity *Time.deltaTime/4);
                    }
                    else
                    {
                        rigidBody2D.velocity += Mathg.GetHeading(euler.z * Mathf.Deg2Rad) * (accel * slowAmount) * Time.deltaTime + (harpoonTarget.GetComponent<BasePathFindingAI>().velocity * Time.deltaTime/4);
                    }

                    if (disableInputTimer < 0)
                    {
                        rigidBody2D.velocity = Vector2.ClampMagnitude(rigidBody2D.velocity, (currentMaxSpeed + harpoonTarget.GetComponent<BasePathFindingAI>().maxSpeed/4) * slowAmount);
                    }
                    inputDir = Vector2.zero;

                }
            }
            else
            {
                // With no input, the higher brake drag slows the ship instead of reverse thrust.
                rigidBody2D.drag = brakeDrag;
            }
        }
    }

    /// <summary>
    /// Counts down the invulnerability window; it runs only while the ship is alive and able to
    /// move.
    /// </summary>
    void HealthChanges()
    {
        if (recieveDamageTimer >= 0)
        {
            recieveDamageTimer -= Time.deltaTime * 1;
        }
    }

    /// <summary>
    /// Order matters: the border pull and boost input come before the boost state is evaluated, and
    /// inputDir is read last so that PlayerUpdate sees it in the same frame.
    /// </summary>
    void Movement()
    {
        OutOfBorder();

        Booster();
        if (!isStunned)
        {
            LookRotation();
        }

        // Ends a stun once stunLength has run out; until then stunLength counts down. StunPlayer
        // also clears the stun when its own timer ends.
        if (isStunned && stunLength <= 0 && slowAmount != 1)
        {
            isStunned = false;
            slowAmount = 1;
        }
        else if(stunLength >= 0)
        {
            stunLength -= Time.deltaTime * 1;
        }

        if (isHarpooning)
        {
            Harpooning();
        }

        if (isBloodBoosting)
        {
            // Blood boosting sets the shared cooldown to 0.5 s, and the field keeps that value
            // afterwards.
            boostCooldown = 0.5f;
        }

        //boost stuff fancy code to check if boost has been used, is recharging/completed recharge, or is done & decceleration & resets turnspeed
        if(tempBoostLength <= 0) //boost decceleration
        {
            // Outside a boost, acceleration goes back to base. The speed cap does not drop at
            // once; DecceleratePlayer lowers it step by step.
            accel = acceleration;
            if (isBoosting)
            {
                boostHoldDownTimer = 0;
                boost2 = false;
                boost3 = false;
                boosterCollider.GetComponent<Collider2D>().enabled = false;

                // Runs once when a boost ends, because isBoosting is cleared right after.
                StartCoroutine("DecceleratePlayer");

                isBoosting = false;
            }
        }
        else if (isBoosting && tempBoostLength >= 0)
        {
        
            // The tier comes from the boost2 and boost3 flags that Booster sets while the button
            // is held; tier 1 changes only accel and the cap, and tiers 2 and 3 also set a fixed
            // turn speed.
            if (!boost3 && !boost2)
            {
                accel = boostAcceleration * (1 + boostModifier);
                tempBoostLength -= Time.deltaTime * 1;
                currentMaxSpeed = boostMaxSpeed * (1 + boostModifier);
            }
            else if (!boost3)
            {
                // This runs on every tier-2 frame, so extraBoostTime stays true until about 1 s
                // after the last tier-2 frame.
                StartCoroutine("ExtraBoost");
                accel = boost2Acceleration * (1 + boostModifier);
                tempBoostLength -= Time.deltaTime * 1;
                currentMaxSpeed = boost2MaxSpeed * (1 + boostModifier);
                turnSpeed = boost1TurnSpeed;
            }
            else
            {
                StartCoroutine("ExtraBoost2");
                accel = boost3Acceleration * (1 + boostModifier);
                tempBoostLength -= Time.deltaTime * 1;
                currentMaxSpeed = boost3MaxSpeed * (1 + boostModifier);
                turnSpeed = boost2TurnSpeed;
            }
        }

        if (tempBoostCooldown >= 0)
        {
            tempBoostCooldown -= Time.deltaTime * 1;
        }
        else if (boostCharges < 3 && tempBoostCooldown <= 0)
        {
            // Once the cooldown has run out, one charge is added and the cooldown restarts; with
            // boostCooldown 5, an empty bar fills to 3 in about 15 s.
            boostCharges += 1;
            tempBoostCooldown = boostCooldown;
        }

        if (boostClickTimer >= 0)
        {
            boostClickTimer -= Time.deltaTime * 1;
        }

        // eulerAngles is read fresh each frame, so rotation set by other code is kept and then
        // lerped from.
        euler = transform.eulerAngles;
        inputDir.x = CustomControls.GetAxis("Horizontal");
        inputDir.y = CustomControls.GetAxis("Vertical");
        inputDir = inputDir.normalized;

        // The target angle subtracts 90 degrees because atan2 measures from +x: input to the right
        // (1,0) gives -90, and input up (0,1) gives 0.
        if (inputDir != Vector2.zero)
        {
            // Each frame covers the fraction turnSpeed * deltaTime of the remaining angle, so
            // turning eases in rather than snapping.
            euler.z = Mathf.LerpAngle(euler.z, Mathf.Atan2(inputDir.y, inputDir.x) * Mathf.Rad2Deg - 90, turnSpeed * Time.deltaTime);

            if (!isBoosting)
            {
                thrusters.SetThrusterMode(ThrusterMode.Normal);
            }
        }
        else if(inputDir == Vector2.zero && isBoosting && tempBoostLength >= 0)
        {
            // A boost with no stick input keeps thrusting toward ForwardPoint and snaps the
            // heading to it, so PlayerUpdate still gets a non-zero inputDir.
            inputDir = (forwardPoint.transform.position - transform.position).normalized;

            euler.z = Mathf.Atan2(inputDir.y, inputDir.x) * Mathf.Rad2Deg - 90;
            if (!isBoosting)
            {
                thrusters.SetThrusterMode(ThrusterMode.Normal);
            }
        }
        else
        {
            thrusters.SetThrusterMode(ThrusterMode.None);
        }

        // Knockback lockout counts down here, so it only expires while Movement runs, that is
        // while the ship is alive and can move.
        if(disableInputTimer >= 0)
        {
            disableInputTimer -= Time.deltaTime * 1;
        }

        transform.eulerAngles = euler;

        if (colliderHitTimer >= 0)
        {
            colliderHitTimer -= Time.deltaTime * 1;
        }
    }

    /// <summary>
    /// Switches off collisions, movement, damage flashing and the spear component once the level
    /// ends.
    /// </summary>
    void LevelOver()
    {
        GetComponent<Collider2D>().enabled = false;
        canMove = false;
        GetComponent<PlayerAlphaChangeDamage>().StopAllCoroutines();
        GetComponent<SpearManager>().enabled = false;
    }

    /// <summary>
    /// The torso aims on its own, apart from the hull: in mouse mode it faces the cursor, and with
    /// a controller it faces the stick direction given by the Mouse X and Mouse Y axes.
    /// </summary>
    void LookRotation()
    {
        if (canMove)
        {
            if (!ControllerCursor.usingController)
            {
                aimDirection = ((Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) - (Vector2)transform.position).normalized;
            }
            else
            {
                aimDirection = ((Vector2)Camera.main.ScreenToWorldPoint(controllerButtonPosition.position) - (Vector2)transform.position).normalized;
            }

            if (!ControllerCursor.usingController)
            {
                playerTorso.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(aimDirection.y, aimDirection.x) * Mathf.Rad2Deg - 90);
            }
            else
            {
                // The Y axis is negated before atan2, so the torso points match the stick
                // direction on screen; with a centred stick the torso keeps its last angle.
                Vector2 leftStickAxis = new Vector3(CustomControls.GetAxis("Mouse X"), -CustomControls.GetAxis("Mouse Y"), 0);

                if (leftStickAxis != Vector2.zero)
                {
                    playerTorso.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(leftStickAxis.y, leftStickAxis.x) * Mathf.Rad2Deg - 90);
                }
            }
        }
    }

    /// <summary>
    /// Opens a 1 s window in which boosted collision with destructibles still counts after the
    /// boost itself has ended.
    /// </summary>
    IEnumerator ExtraBoost()
    {
        extraBoostTime = true;
        yield return new WaitForSeconds(1.0f);
        extraBoostTime = false;
    }

    IEnumerator ExtraBoost2()
    {
        extraBoostTime = true;
        yield return new WaitForSeconds(2.0f);
        extraBoostTime = false;
    }

    /// <summary>
    /// A press starts a tier-1 boost; keeping the button held upgrades it to tier 2 at 0.25 s and
    /// tier 3 at 0.75 s, and each step takes one more charge and lengthens the boost and the
    /// cooldown.
    /// </summary>
    void Booster()
    {
        // Both boost buttons work the same way; && binds tighter than ||, so each button is
        // checked with its own charge and click-timer conditions.
        if (CustomControls.GetButtonDown("Boost") && boostCharges >= 1 && boostClickTimer <= 0 || CustomControls.GetButtonDown("Boost2") && boostCharges >= 1 && boostClickTimer <= 0)
        {
            isBoosting = true;
            tempBoostLength = boostLength;
            tempBoostCooldown = boostCooldown;
            boostHoldDownTimer = 0;
            boostCharges -= 1;
            boostClickTimer = 0.1f;

            thrusters.SetThrusterMode(ThrusterMode.BoostLow);
            cameraFX.Shake(0.6f, 0, 0);

            if (isBloodBoosting)
            {
                health -= 0.33f;
            }
        }

        //boost level 2
        if (CustomControls.GetButton("Boost") && boostCharges >= 1 || CustomControls.GetButton("Boost2") && boostCharges >= 1)
        {
            boostHoldDownTimer += Time.deltaTime;

            // Tier 2 doubles the length and the cooldown: 0.3 s becomes 0.6 s, and a 5 s cooldown
            // becomes 10 s.
            if (boostHoldDownTimer >= 0.25f && !boost2)
            {
                tempBoostLength = boostLength * 2;
                tempBoostCooldown = boostCooldown * 2;
                boost2 = true;
                boostCharges -= 1;

                thrusters.SetThrusterMode(ThrusterMode.BoostMed);
                cameraFX.Shake(1.0f, 0.25f, 0);

                if (isBloodBoosting)
                {
                    health -= 0.33f;
                }
            }
            // Tier 3 multiplies both by 3.5 (1.05 s of boost and a 17.5 s cooldown with the
            // defaults) and turns on the ramming collider.
            if (boostHoldDownTimer >= 0.75f && boost2 && !boost3)
            {
                tempBoostLength = boostLength * 3.5f;
                tempBoostCooldown = boostCooldown * 3.5f;
                boost3 = true;
                boostCharges -= 1;

                thrusters.SetThrusterMode(ThrusterMode.BoostHigh);
                cameraFX.Shake(2f, 0.2f, 0);

                boosterCollider.GetComponent<Collider2D>().enabled = true;

                if (isBloodBoosting)
                {
                    health -= 0.33f;
                }
            }
         }
    }

    /// <summary>
    /// Lowers currentMaxSpeed by decceleration * deltaTime every 0.1 s until it reaches maxSpeed.
    /// With decceleration 20 and a 0.016 s frame, the cap falls by about 0.32 per step.
    /// </summary>
    public IEnumerator DecceleratePlayer()
    {
        if (currentMaxSpeed > maxSpeed)
        {
            currentMaxSpeed -= decceleration * Time.deltaTime;
        }

        turnSpeed = tempTurnSpeed;

        // Each pass starts a fresh copy of itself after the wait, so the loop ends only when the
        // cap has been set back to exactly maxSpeed.
        yield return new WaitForSeconds(0.1f);
        if (currentMaxSpeed > maxSpeed)
        {
            StartCoroutine(("DecceleratePlayer"));
        }
        else
        {
            currentMaxSpeed = maxSpeed;
            StopCoroutine(("DecceleratePlayer"));
        }
    }

    public void startFreeze(float lengthOfTime, float amountSlowed, float freezeDamage)
    {
        StartCoroutine(FreezePlayer(lengthOfTime, amountSlowed, freezeDamage));
    }
    /// <summary>
    /// Only one freeze can run at a time; a freeze that arrives while isSlowed is true does nothing
    /// at all, and it deals no damage either.
    /// </summary>
    public IEnumerator FreezePlayer(float lengthOfTime, float amountSlowed, float freezeDamage)
    {
        if (!isSlowed)
        {
            isSlowed = true;

            TakeDamage(freezeDamage);

            // Subtracts from the current multiplier: 1 - 0.4 = 0.6 gives 60 percent acceleration
            // and speed cap. At the end it is set back to exactly 1, not restored to the earlier
            // value.
            slowAmount = slowAmount - amountSlowed;

            foreach (SpriteRenderer renderer in thisSpriteRenderers)
            {
                renderer.color = new Color(0.3921f, 0.701f, 1.0f, 1.0f);
            }

            GameObject frostObject = (GameObject)Instantiate(frostParticles, transform.position, Quaternion.identity);
            frostObject.transform.parent = transform;

            // The frost effect and the blue tint last for lengthOfTime; emission is then stopped,
            // and the object is destroyed 2 s later so the particles already emitted can fade.
            yield return new WaitForSeconds(lengthOfTime);

            ParticleSystem[] particles = frostObject.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < particles.Length; ++i)
            {
                particles[i].enableEmission = false;
            }

            Destroy(frostObject, 2);

            foreach (SpriteRenderer renderer in thisSpriteRenderers)
            {
                renderer.color = Color.white;
            }

            slowAmount = 1;
            isSlowed = false;
        }
    }

    public void startPoison(int numberOfTicks, float poisonDamage)
    {
        StartCoroutine(PoisonPlayer(numberOfTicks, poisonDamage));
    }
    /// <summary>
    /// Damages at once and then once per second, so 3 ticks take about 3 s. A tick that comes while
    /// the invulnerability timer is still running deals nothing.
    /// </summary>
    public IEnumerator PoisonPlayer(int numberOfTicks, float poisonDamage)
    {
        GameObject poisonObject = (GameObject)Instantiate(poisonParticles, transform.position, Quaternion.identity);
        poisonObject.transform.parent = transform;
        for (int i = 0; i < numberOfTicks; i++)
        {
            TakeDamage(poisonDamage);
            yield return new WaitForSeconds(1);
        }

        ParticleSystem[] particles = poisonObject.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < particles.Length; ++i)
        {
            particles[i].enableEmission = false;
        }

        Destroy(poisonObject, 2);

        // Clears any slow when the poison ends, including a slow from a freeze or stun that is
        // still running.
        slowAmount = 1;
    }

    public void startStun(float lengthOfTime, float amountSlowed, float stunDamage)
    {
        StartCoroutine(StunPlayer(lengthOfTime, amountSlowed, stunDamage));
    }
    /// <summary>
    /// Sets stunLength for the countdown in Movement and blocks torso aiming while the stun lasts;
    /// stacked stuns subtract from slowAmount each time.
    /// </summary>
    public IEnumerator StunPlayer(float lengthOfTime, float amountSlowed, float stunDamage)
    {
        GameObject stunObject = (GameObject)Instantiate(stunParticles, transform.position, Quaternion.identity);
        stunObject.transform.parent = transform;

        stunLength = lengthOfTime;
        isStunned = true;
        slowAmount = slowAmount - amountSlowed;

        yield return new WaitForSeconds(lengthOfTime);

        ParticleSystem[] particles = stunObject.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < particles.Length; ++i)
        {
            particles[i].enableEmission = false;
        }

        Destroy(stunObject, 2);

        isStunned = false;
        slowAmount = 1;
    }

    /// <summary>
    /// Elastic pull toward the harpoon: once the ship is more than 4 units off on an axis, velocity
    /// changes along that axis in proportion to the offset times harpoonTension.
    /// </summary>
    void Harpooning()
    {
        if (harpoon)
        {
            // Offsets are player minus harpoon, so adding -offset pulls back: 6 units below gives
            // -6, and the velocity change points upward.
            harpoonDistanceY = transform.position.y - harpoon.transform.position.y;
            harpoonDistanceX = transform.position.x - harpoon.transform.position.x;

            float absHarpoonDistanceX, absHarpoonDistanceY, totalDistance;

            absHarpoonDistanceX = harpoonDistanceX;
            absHarpoonDistanceY = harpoonDistanceY;

            if (harpoonDistanceX <= 0)
            {
                absHarpoonDistanceX = harpoonDistanceX * -1;
            }
            if (harpoonDistanceY <= 0)
            {
                absHarpoonDistanceY = harpoonDistanceY * -1;
            }

            // Uses Manhattan distance |dx| + |dy| rather than straight-line distance as the slack
            // limit.
            totalDistance = absHarpoonDistanceX + absHarpoonDistanceY;

            if (transform.position.y <= harpoon.transform.position.y - 4 && totalDistance >= 5)
            {
                rigidBody2D.velocity += -Vector2.up * (harpoonDistanceY * harpoonTension * Time.deltaTime);
            }
            else if (transform.position.y >= harpoon.transform.position.y + 4 && totalDistance >= 4)
            {
                rigidBody2D.velocity += -Vector2.up * (harpoonDistanceY * harpoonTension * Time.deltaTime);
            }

            if (transform.position.x <= harpoon.transform.position.x - 4 && totalDistance >= 5)
            {
                rigidBody2D.velocity += -Vector2.right * (harpoonDistanceX * harpoonTension * Time.deltaTime);
            }
            else if (transform.position.x >= harpoon.transform.position.x + 4 && totalDistance >= 5)
            {
                rigidBody2D.velocity += -Vector2.right * (harpoonDistanceX * harpoonTension * Time.deltaTime);
            }
        }
        else
        {
            isHarpooning = false;
        }
    }

    /// <summary>
    /// Standard 2D rotation: rotating (1,0) by pi/2 radians gives (0,1).
    /// </summary>
    Vector2 RotateVector(Vector2 v, float radians)
    {
        return new Vector2
        {
            x = v.x * Mathf.Cos(radians) - v.y * Mathf.Sin(radians),
            y = v.x * Mathf.Sin(radians) + v.y * Mathf.Cos(radians)
        };
    }

    /// <summary>
    /// All damage, including poison and freeze damage, goes through this method and is blocked by
    /// the invulnerability window.
    /// </summary>
    public void TakeDamage(float amount)
    {
        if (recieveDamageTimer <= 0)
        {
            health -= (amount) * (1 - damageReduction);
            // The score's health bonus is adjusted by the damage taken, rounded to a whole number.
            ScoreManager.AdjustHealthBonus(Mathf.RoundToInt(amount * (1 - damageReduction)));
            blood.PlaySpurt();
            cameraFX.Shake(0,0,0);

            if (health <= 0 && !isDead)
            {
                // With guardianAngel, a killing hit is survived when Random.value is at least 0.3,
                // so about 7 times in 10; health is then set to a random value between 1 and
                // maxHealth.
                if (guardianAngel && Random.value >= 0.3f)
                {
                    isDead = false;
                    health = Random.Range(1, maxHealth);
                    recieveDamageTimer = 2;
                    GetComponent<PlayerAlphaChangeDamage>().StartCoroutine("ChangeAlpha");

                    GameObject guardianParticleObject = (GameObject)Resources.Load("ParticleEffects/ShipRunes/GuardianParticlesLoad");
                    GameObject spawnGuardianParticles = (GameObject)Instantiate(guardianParticleObject, transform.position, Quaternion.identity);
                    spawnGuardianParticles.transform.SetParent(transform);
                    spawnGuardianParticles.GetComponent<GuardianParticles>().StartCoroutine("StartParticles");

                }
                else
                {
                    isDead = true;
                    ScoreManager.EndGameScreenCall();

                    AudioManager.Play(this.gameObject, "VO/Player/OldMan/Death");
                }
            }
            else
            {
                AudioManager.Play(this.gameObject, "ANM/Ship/Ship_impactTakeDamage");
                AudioManager.Play(this.gameObject, "VO/Player/OldMan/Pain");
                // Two seconds of invulnerability after each hit that does not kill, with the alpha
                // flash to show it.
                recieveDamageTimer = 2;
                GetComponent<PlayerAlphaChangeDamage>().StartCoroutine("ChangeAlpha");
            }
        }
    }

    /// <summary>
    /// Waits 2 s, loads the Start scene, then resets Global.
    /// </summary>
    IEnumerator LoadGameOver()
    {
        yield return new WaitForSeconds(2);
        Application.LoadLevel("Start");
        Global.Init();
    }

    /// <summary>
    /// The push is a physics force, and the 0.5 s timer stops PlayerUpdate from clamping the speed
    /// that results.
    /// </summary>
    public void TakeKnockBack(Vector3 direction, float amount)
    {
        rigidBody2D.AddForce(direction.normalized * amount);
        disableInputTimer = 0.5f;
    }

    /// <summary>
    /// While touching a PlayerCollide trigger, the ship's velocity is zeroed and it is pushed
    /// straight away from the other object's centre each frame.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {
        if (MultiTagsHelperMethods.HasTag(other.gameObject, "PlayerCollide"))
        {
            rigidBody2D.velocity = Vector2.zero;
            Vector3 direction = transform.position - other.transform.position;
            direction.Normalize();

            // The bonus grows by 40 per frame of contact from 0 up to 520, so the push goes from
            // 340 toward 820 the longer contact lasts.
            if (bonusPushAmount < 500)
            {
                bonusPushAmount += 40;
            }

            TakeKnockBack(direction, 300 + bonusPushAmount);
            // Shortens the 0.5 s lockout that TakeKnockBack sets, so steering comes back soon
            // after contact ends.
            disableInputTimer = 0.1f;

        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(MultiTagsHelperMethods.HasTag(other.gameObject, "PlayerCollide"))
        {
            AudioManager.Play(this.gameObject, "ANM/Ship/Ship_impactHardSurface");
        }
    }

    /// <summary>
    /// Soft square border 85 units (100 - 15) from MapCentralPoint on each axis; past it, the ship
    /// is pulled back in proportion to how far it is over.
    /// </summary>
    void OutOfBorder()
    {
        float withinX;
        float withinY;

        withinY = transform.position.y - centralPoint.transform.position.y;
        withinX = transform.position.x - centralPoint.transform.position.x;

        if (transform.position.y <= centralPoint.transform.position.y - 100 + 15)
        {
            // Example: 90 units below the centre gives withinY = -90, (-90 + 85) = -5, and -up *
            // -5 * tension is an upward pull.
            rigidBody2D.velocity += -Vector2.up * ((withinY + 100 - 15) * harpoonTension * Time.deltaTime);
        }
        else if (transform.position.y >= centralPoint.transform.position.y + 100 - 15)
        {
            rigidBody2D.velocity += -Vector2.up * ((withinY - 100 + 15) * harpoonTension * Time.deltaTime);
        }

        if (transform.position.x <= centralPoint.transform.position.x - 100 + 15)
        {
            rigidBody2D.velocity += -Vector2.right * ((withinX + 100 - 15) * harpoonTension * Time.deltaTime);
        }
        else if (transform.position.x >= centralPoint.transform.position.x + 100 - 15)
        {
            rigidBody2D.velocity += -Vector2.right * ((withinX - 100 + 15) * harpoonTension * Time.deltaTime);
        }
    }

    /// <summary>
    /// Boost ramming: touching a Destructible while boosting or within the extra-boost window
    /// spawns the biome debris prefab at the first contact point.
    /// </summary>
    void OnCollisionStay2D(Collision2D other)
    {
        if ((MultiTagsHelperMethods.HasTag(other.gameObject, "Destructible") && isBoosting) || (MultiTagsHelperMethods.HasTag(other.gameObject, "Destructible") && extraBoostTime))
        {
            ContactPoint2D hit = other.contacts[0];

                Instantiate(spawnDestructible, hit.point, transform.rotation);
                // The extra-boost window is checked first, so it always gives 6; otherwise the cap
                // is set by tier (6, 9 or 12), and this slows the ship after impact.
                if (extraBoostTime)
                {
                    currentMaxSpeed = 6;
                }
                else if (!boost2 && !boost3)
                {
                    currentMaxSpeed = 6;
                }
                else if (boost2)
                {
                    currentMaxSpeed = 9;
                }
                else if (boost3)
                {
                    currentMaxSpeed = 12;
                }

            AudioManager.Play(this.gameObject, "VFX/General/CrystalBiome_debris");
        }
    }

    /// <summary>
    /// Drops an ice shard, with its damage and lifetime, each time the ship has moved more than 1
    /// unit from where the last one was placed.
    /// </summary>
    void FrostTrail()
    {
        if( Vector2.Distance(transform.position, pointBehindPlayer) > 1 )
        {
            pointBehindPlayer = transform.position + -transform.forward * 3;

            GameObject go;
            go = (GameObject)Instantiate(iceTrail, pointBehindPlayer, transform.rotation);

            go.GetComponent<IceTrailDamage>().iceDamage = iceTrailDamage;
            go.GetComponent<IceTrailDamage>().lifeTime = iceTrailLength;
        }
    }
}

//data container class to pass in between scenes
public class PlayerData
{
    //Add here the parameters from the player that need to be kept between scenes.
    private float health;
    /// <summary>
    /// Constructor defaults of -1 mark the stats as not yet captured; only isInit tells whether
    /// they can be used.
    /// </summary>
    private float maxHealth;
    private float credits;
    /// <summary>
    /// Set true only by GrabFromPlayer; SendToPlayer refuses to run until then.
    /// </summary>
    private bool _isInit;

    //empty creator
    public PlayerData(float pHealth=-1, float pMaxHealth=-1, float pCredits=-1)
    {
        health = pHealth;
        maxHealth = pMaxHealth;
        credits = pCredits;
        _isInit = false;
    }

    #region Getters
    /// <summary>
    /// Read by PlayerController.Start to decide whether to restore stats from the previous scene.
    /// </summary>
    public bool isInit
    {
        get { return _isInit; }
        private set { _isInit = value; }
    }
    #endregion

    //functionality
    public void GrabFromPlayer()
    {
        // Finds the player by the object name "Player", so it has to be called while that object
        // is still in the scene, before the scene changes.
        _isInit = true;

        PlayerController player = GameObject.Find("Player").GetComponent<PlayerController>();
        //grab variables here;
        health = player.health;
        maxHealth = player.maxHealth;
        credits = player.credits;
    }

    /// <summary>
    /// Writes the saved stats back to the player, which overwrites the full health set in
    /// PlayerController.Start.
    /// </summary>
    public void SendToPlayer()
    {
        // Before any capture this only logs an error and leaves the player's values as they are.
        if (_isInit)
        {
            PlayerController player = GameObject.Find("Player").GetComponent<PlayerController>();
            //send variables to player
            player.health = health;
            Debug.Log("hit");
            player.maxHealth = maxHealth;
            player.credits = credits;
        }
        else
        {
            Debug.LogError("ERROR: Player Data is not initialized.");
        }
    }

}
