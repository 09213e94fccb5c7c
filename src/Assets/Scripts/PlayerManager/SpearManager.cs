/*
 * Drives the player's spear and harpoon. Each frame Update calls WeaponControls, which spawns a
 * spear in hand when none is out, keeps the held weapon pointed at the mouse or controller cursor,
 * and reads input to throw the spear, charge and fire the harpoon, or recall a harpoon that is
 * out. Throws and recalls run as coroutines started by name (Shoot, FireHarpoon, then DropHarpoon,
 * PushHarpoon and ReturnHarpoon). These coroutines flip shared flags such as isHoldingSpear,
 * canSpawnNewSpear and harpoonIsReturning, and WeaponControls reads them on later frames.
 * switchTimer is a shared lockout that holds back throwing, charging and firing while it is above
 * zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

public class SpearManager : MonoBehaviour
{
    //Rune Array
    public BaseRune[] rune;

    private Vector2 aimDirection;
    private Vector2 shootDirection;
    /// <summary>
    /// Prefab cloned each time a new spear is put in hand.
    /// </summary>
    public GameObject spear;
    /// <summary>
    /// Seconds from the start of a throw to the release. Shoot also scales its recovery wait by
    /// spearReleaseTimer / 0.25.
    /// </summary>
    public float spearReleaseTimer;
    private float spearReleaseTimerTemp;
    public float spearCooldownTimer;
    private float spearCooldownTimerTemp;
    /// <summary>
    /// The spear currently in hand. It is null after a release until a new one spawns, which the
    /// no-weapon check in WeaponControls relies on.
    /// </summary>
    public GameObject spearHeld;
    [HideInInspector]
    public GameObject spearThrown;
    private Transform armRightThrowPoint;
    [HideInInspector]
    public Animator spearAnimator;
    private bool isHoldingSpear;
    /// <summary>
    /// Cleared for the whole of Shoot, so a held button cannot start overlapping throws.
    /// </summary>
    private bool canShoot = true;
    private bool transitionInProgress = false;
    [HideInInspector]
    public bool hasShot = false;
    private bool canHarpoon = true;
    public GameObject harpoon;
    private GameObject harpoonHeld;
    public GameObject harpoonThrown;
    /// <summary>
    /// Charge held so far. A value of 0 means no charge has begun, and ChargeHarpoon uses that to
    /// play the wind-up only once. ResetCharge and FireHarpoon set it back to 0.
    /// </summary>
    private float harpoonChargeTimer;

    /// <summary>
    /// Input lockout. Charging, throwing and firing run only while it is at or below zero.
    /// WeaponControls counts it down each frame. It is set to 0.5 after a charge release, to 1 on
    /// fire or drop, held at 50 while reeling in, and set to 0 when the harpoon is gone.
    /// </summary>
    private float switchTimer;

    /// <summary>
    /// Degrees subtracted from the aim angle of the held weapon. It rests at 120, and during a
    /// throw the rotate coroutines step it down to 90 to swing the weapon forward, then reset it to
    /// 120.
    /// </summary>
    private float spearForwardDirection = 120f;

    /// <summary>
    /// Shoot multiplies thrown damage by (1 + spearDamageModifier) after adding flatDamageBonus.
    /// With base 10, bonus 5 and modifier 0.5 the spear deals (10 + 5) * 1.5 = 22.5.
    /// </summary>
    [HideInInspector]
    public float spearDamageModifier;

    [HideInInspector]
    public float flatDamageBonus;
    /// <summary>
    /// Fractional enlargement of each newly spawned spear: 0.2 scales it to 1.2 on every axis.
    /// </summary>
    public float sizeModifier;
    private Inventory inventory;
    private bool isThrowingHarpoon;
    private bool holdingHarpoon;
    /// <summary>
    /// Set when a throw, harpoon fire or harpoon return finishes. WeaponControls consumes it to
    /// spawn a single spear in hand.
    /// </summary>
    private bool canSpawnNewSpear = true;
    private bool canSpawnNewHarpoon = true;


    /// <summary>
    /// At most one of these is set at a time. ChargeHarpoon moves through them as the charge timer
    /// passes 1, 5 and 9, and FireHarpoon reads them to pick speed, damage and knockback.
    /// </summary>
    private bool harpoonChargeLevelOne;
    private bool harpoonChargeLevelTwo;
    private bool harpoonChargeLevelThree;

    /// <summary>
    /// Carries the rope. FireHarpoon adds a RopeScript to it, and the push and return coroutines
    /// strip its CharacterJoint children, RopeScript and Rigidbody2D and disable its LineRenderer.
    /// </summary>
    private GameObject harpoonLauncher;
    private PlayerController playerController;
    private int counter;

    private string[] sfx = new string[] { "ANM/Harpoon/Harpoon_reel" };


    private AnimatorStateInfo stateInfo;

    public Material ropeMaterial;

    public bool canThrowSpears = true;

    public bool harpoonIsReturning = false;

    private CameraFX cameraFX;

    private HarpoonChargeParticlesController harpoonCharge;

    [HideInInspector]
    public bool heatSeak;

    private bool oldTriggerHeld;
    /// <summary>
    /// Set while the analog trigger is charging, so a trigger falling under 0.1 fires or cancels
    /// only when a charge was under way.
    /// </summary>
    private bool isChargingHarpoonForTrigger;
    /// <summary>
    /// Set when a charge is released. It lets a fresh trigger pull recall the harpoon, and the
    /// recall clears it again.
    /// </summary>
    private bool isHarpooningForTrigger;

    /// <summary>
    /// Screen position of the controller cursor. It replaces the mouse position whenever
    /// ControllerCursor.usingController is set.
    /// </summary>
    private RectTransform controllerButtonPosition;

    /// <summary>
    /// Fallback aim target for when the aim vector normalizes to zero.
    /// </summary>
    private Transform forwardPoint;

    /// <summary>
    /// True when no GameCanvas exists. In that case rune setup, the inventory lookup and all weapon
    /// input are skipped.
    /// </summary>
    private bool inMapScreen;

    private bool hasHarpoonReturned;


    public AnimationClip spearAttack;
    /// <summary>
    /// Keeps the reel sound from restarting on every frame of ReturnHarpoon.
    /// </summary>
    private bool harpoonReturnAudioBegun;
    /// <summary>
    /// Seconds spent with no spear in hand, no harpoon held and no harpoon out.
    /// </summary>
    private float noSpearTimer;


    // Use this for initialization
    void Start()
    {
        // These lookups use GameObject.Find by name, so the named objects must exist when Start
        // runs. Otherwise the chained GetComponent calls throw.
        controllerButtonPosition = GameObject.Find("ControllerCursor").GetComponent<RectTransform>();


        forwardPoint = transform.Find("Torso/ForwardAimPoint");

        harpoonLauncher = GameObject.Find("RopeLauncher");

        GameObject runeManager = MultiTags.FindWithMultiTag("RuneManager");
        //checking to see if we are in the map scene, which will not instantiate the GameCanvas
        if (GameObject.Find("GameCanvas") != null)
        {
            inMapScreen = false;
        }
        else
        {
            inMapScreen = true;
        }
        //if we are not in the map scene, do this
        if (!inMapScreen)
        {
            // All four slots start as the same EmptyRune component, so a first throw asks to add
            // EmptyRune to the spear four times.
            rune[0] = runeManager.GetComponent<EmptyRune>();
            rune[1] = runeManager.GetComponent<EmptyRune>();
            rune[2] = runeManager.GetComponent<EmptyRune>();
            rune[3] = runeManager.GetComponent<EmptyRune>();
        }

        if (!inMapScreen)
        {
            // Inventory supplies inventoryIsOpen, which WeaponControls reads every frame. It stays
            // null in the map scene, where WeaponControls never runs.
            inventory = GameObject.Find("GameCanvas").GetComponent<Inventory>();
        }




        armRightThrowPoint = this.transform.Find("Torso/Body/ArmRight1/ArmRight2/SpearThrowPoint");

        spearReleaseTimerTemp = spearReleaseTimer;
        spearCooldownTimerTemp = spearCooldownTimer;

        playerController = GetComponent<PlayerController>();

        // spearAnimator is not looked up here, so it must already be assigned when Start runs.
        stateInfo = spearAnimator.GetCurrentAnimatorStateInfo(0);


        harpoonCharge = GameObject.Find("HarpoonCharge").GetComponent<HarpoonChargeParticlesController>();
        // Starts with no charge particles showing.
        harpoonCharge.SetHarpoonMode(HarpoonMode.None);

        cameraFX = GameObject.Find("Main Camera").GetComponent<CameraFX>();


        //Initialize all of the spear manager audio
        AudioManager.Generate(gameObject, sfx, true);


    }

    // Update is called once per frame
    void Update()
    {
        if (!inMapScreen)
        {
            // Lets other code freeze all weapon input and spear spawning.
            if (canThrowSpears)
            {
                WeaponControls();
            }
        }
    }

    private void WeaponControls()
    {
        // Reset path: once nothing is in hand or out for more than 2 seconds, the throw and
        // harpoon flags are cleared so the block below spawns a fresh spear. Any held or thrown
        // weapon sets the count back to 0.
        if (spearHeld == null && harpoonThrown == null && harpoonHeld == null)
        {
            noSpearTimer += Time.deltaTime * 1f;
            if (noSpearTimer > 2f)
            {
                isHoldingSpear = false;
                isThrowingHarpoon = false;
                harpoonIsReturning = false;

                canSpawnNewSpear = true;
            }
        }
        else
        {
            noSpearTimer = 0f;
        }



        // Once the lockout drops below zero it stops changing until something sets it again.
        if (switchTimer >= 0)
        {
            switchTimer -= Time.deltaTime;
        }

        // A new spear spawns only when nothing is held, thrown or reeling. Otherwise the held
        // spear follows the aim, except while the inventory is open.
        if (!isHoldingSpear && !isThrowingHarpoon && !harpoonIsReturning)
        {
            if (canSpawnNewSpear && !harpoonIsReturning)
            {

                if (spearHeld != null)
                {
                    Destroy(spearHeld);
                }

                // Any leftover spear is destroyed first so only one is in hand. The new spear
                // spawns at z -10 and is snapped to the throw point by SpearPosition on the next
                // frame.
                spearHeld = (GameObject)Instantiate(spear, new Vector3(0, 0, -10), armRightThrowPoint.rotation);
                spearHeld.transform.localScale = new Vector3(1f * (1 + sizeModifier), 1f * (1 + sizeModifier), 1f * (1 + sizeModifier));
                isHoldingSpear = true;
                canSpawnNewSpear = false;
            }

        }
        else if (!inventory.inventoryIsOpen)
        {
            SpearPosition();
        }

        // The harpoon in hand follows the aim separately from the spear.
        if (holdingHarpoon && !inventory.inventoryIsOpen)
        {
            HarpoonPosition();
        }

        if (!inventory.inventoryIsOpen)
        {
            #region Harpoon aiming control
            bool _oldTriggerHeld = CustomControls.GetAxis("ShootHarpoon") > 0.1f;

            // Charging continues on each frame the harpoon button or trigger is held, the player
            // is not harpooning, the lockout is over and nothing is reeling in. When both inputs
            // are pressed, charging takes priority over a spear throw.
            if (((CustomControls.GetButton("ShootHarpoon") && !playerController.isHarpooning & switchTimer <= 0.0f && !harpoonIsReturning) || (CustomControls.GetAxis("ShootHarpoon") > 0.1f 
                && !playerController.isHarpooning & switchTimer <= 0.0f && !harpoonIsReturning)))
            {
                isChargingHarpoonForTrigger = true;
                ChargeHarpoon();

            }
            else if (((CustomControls.GetButton("Shoot") && canShoot && switchTimer <= 0.0f && !harpoonIsReturning) || (CustomControls.GetAxis("XboxShoot") < -0.1f 
                && canShoot && switchTimer <= 0.0f && !harpoonIsReturning)))
            {
                // Shoot clears canShoot first, so holding the button does not start a second throw
                // until the first one finishes.
                StartCoroutine("Shoot");
            }
            else if (((CustomControls.GetButton("ShootHarpoon") && !playerController.isHarpooning && harpoonThrown == null && switchTimer <= 0.0f) || (CustomControls.GetAxis("ShootHarpoon") < 0.1f && !playerController.isHarpooning 
                && harpoonThrown == null && isChargingHarpoonForTrigger && switchTimer <= 0.0f)))
            {
                // Releases the charge. With the trigger this branch runs when the axis falls under
                // 0.1 after a charge. A charge timer under 1 cancels through ResetCharge, and
                // anything higher fires.
                isChargingHarpoonForTrigger = false;
                isHarpooningForTrigger = true;
                switchTimer = 0.5f;
                if (harpoonChargeTimer < 1f)
                {

                    StartCoroutine("ResetCharge");
                }
                else
                {

                    StartCoroutine("FireHarpoon");
                }
            }
            #endregion


            #region Harpoon returning control
            // Recall: a new press of the harpoon input while a harpoon is out starts the return.
            // With the trigger, isHarpooningForTrigger must still be set from the release.
            if ((CustomControls.GetButton("ShootHarpoon") && harpoonThrown != null && !harpoonIsReturning)
                || (CustomControls.GetAxis("ShootHarpoon") > 0.1f && harpoonThrown != null && isHarpooningForTrigger && !harpoonIsReturning))
            {

                isHarpooningForTrigger = false;
                // Set at once, so neither this branch nor charging runs again while the harpoon is
                // reeled in.
                harpoonIsReturning = true;


                #region OldWeakpointReplacementMethod
                /*We need to get the victim to also set its harpoon speed back to normal since it was originally slowed down*/
                GameObject weakPoint = harpoonThrown.GetComponent<HarpoonProjectile>().weakPoint;
                GameObject victim = harpoonThrown.GetComponent<HarpoonProjectile>().victim;

                // Shows the harpoon head again for the trip back.
                harpoonThrown.transform.Find("HarpoonHead").GetComponent<Renderer>().enabled = true;


                if (victim != null)
                {
                    // The victim was slowed while harpooned, and a value of 1 restores its normal
                    // speed.
                    victim.GetComponent<BasePathFindingAI>().harpoonSpeed = 1;
                }

                if (weakPoint != null)
                {
                    // A destroyed weak point without a custom effect is ripped off: a loose clone
                    // is flung toward the player while the original is hidden and deactivated.
                    // Weak points with a custom effect run their own handler instead.
                    if (weakPoint.GetComponent<WeakPoint>().hasBeenDestroyed == true)
                    {
                        if (weakPoint.GetComponent<WeakPoint>().customWeakPointEffect == false)
                        {
                            if (weakPoint.GetComponent<Animator>() != null)
                            {
                                weakPoint.GetComponent<Animator>().enabled = false;
                            }

                            if (weakPoint.GetComponent<RopeLerp>() != null)
                            {
                                weakPoint.GetComponent<RopeLerp>().enabled = false;
                            }

                            cameraFX.Slomo(0f, 0f, 0f);
                            cameraFX.Shake(0f, 0f, 0f);
                            Vector3 weakPointScale = weakPoint.transform.localScale;

                            if (weakPoint.GetComponent<WeakPoint>().childrenWeakPoints != null)
                            {
                                // Child weak points are re-parented under this one and their rope
                                // lerps are stopped, so Instantiate below copies them along with
                                // it as one piece.
                                for (int i = 0; i < weakPoint.GetComponent<WeakPoint>().childrenWeakPoints.Length; i++)
                                {
                                    weakPoint.GetComponent<WeakPoint>().childrenWeakPoints[i].parent = weakPoint.transform;

                                    if (weakPoint.GetComponent<WeakPoint>().childrenWeakPoints[i].GetComponent<RopeLerp>() != null)
                                    {
                                        weakPoint.GetComponent<WeakPoint>().childrenWeakPoints[i].GetComponent<RopeLerp>().enabled = false;
                                    }
                                }
                            }


                            weakPoint.GetComponent<WeakPoint>().SpawnBloodOoze(weakPoint.transform.parent);

                            GameObject newWeakPoint;

                            // Parenting the clone under the original, setting its local scale to 1
                            // and unparenting it again leaves it at the original's world scale,
                            // because SetParent keeps world transforms by default.
                            newWeakPoint = (GameObject)Instantiate(weakPoint, weakPoint.transform.position, weakPoint.transform.rotation);
                            newWeakPoint.transform.SetParent(weakPoint.transform);
                            newWeakPoint.transform.localScale = new Vector3(1, 1, 1);
                            newWeakPoint.transform.SetParent(null);

                            newWeakPoint.GetComponent<WeakPoint>().isRippedOff = true;


                            // A clone that does not stay on the harpoon loses its child named
                            // EmptyGameObject(Clone), and the harpoon is dropped right away.
                            if (!newWeakPoint.GetComponent<WeakPoint>().stayConnectedToHarpoon)
                            {
                                Destroy(newWeakPoint.transform.Find("EmptyGameObject(Clone)").gameObject);
                                DropHarpoon();
                            }




                            // Unit vector from the clone toward the player. It is used to fling
                            // the clone and is also stored on it.
                            Vector2 direction = (transform.position - newWeakPoint.transform.position).normalized;


                            //Add a rigidbody to the new weak point if it does not have one
                            if (newWeakPoint.GetComponent<Rigidbody2D>() == null)
                            {
                                newWeakPoint.AddComponent<Rigidbody2D>();
                            }

                            newWeakPoint.GetComponent<WeakPoint>().clonePosition = weakPoint.transform.position;
                            newWeakPoint.GetComponent<WeakPoint>().direction = direction;
                            newWeakPoint.GetComponent<Rigidbody2D>().gravityScale = 0;
                            newWeakPoint.GetComponent<Rigidbody2D>().drag = 0.15f;
                            newWeakPoint.GetComponent<Rigidbody2D>().angularDrag = 0.15f;
                            newWeakPoint.GetComponent<Rigidbody2D>().isKinematic = false;
                            newWeakPoint.GetComponent<WeakPoint>().hasBeenRipped = true;

                            // Pull of 300 plus the weak point's addedForce. For example, an
                            // addedForce of 200 gives a push of 500 along direction, slowed only
                            // by the 0.15 drag.
                            newWeakPoint.GetComponent<Rigidbody2D>().AddForce(direction * (300f + newWeakPoint.GetComponent<WeakPoint>().addedForce));

                            /*if the weak point's connected stays, meaning the specific weak point grabbed by the fish and pulled away is NOT ripped from its actual body*/
                            if (newWeakPoint.GetComponent<WeakPoint>().stayConnectedToHarpoon == true)
                            {
                                // Weak points that stay on the harpoon get an extra 500 of force,
                                // heavier 0.8 drag and double scale. This path needs a
                                // CrystalElderFishC1Tongue component on the clone, and its
                                // crossfade lasts spearReleaseTimer * 2.5 (0.2 gives 0.5 seconds).
                                newWeakPoint.GetComponent<Rigidbody2D>().AddForce(direction * 500f);

                                newWeakPoint.GetComponent<Rigidbody2D>().drag = 0.8f;
                                newWeakPoint.GetComponent<Rigidbody2D>().angularDrag = 0.8f;

                                newWeakPoint.GetComponent<CrystalElderFishC1Tongue>().animator.CrossFade("ElderFishC1TongueWiggle", spearReleaseTimer * 2.5f);

                                newWeakPoint.transform.localScale = new Vector3(2, 2, 2);
                                Debug.Log("done");
                            }


                            // The clone of an object named Stomach carries Unity's (Clone) suffix,
                            // which is what this check matches.
                            if (newWeakPoint.name == "Stomach(Clone)")
                            {
                                newWeakPoint.GetComponent<WeakPoint>().hasBeenRemoved = true;
                            }

                            newWeakPoint.GetComponent<WeakPoint>().isParentWeakPoint = true;

                            // The original is deactivated and its sprite renderers are turned off,
                            // except those on objects tagged HarpoonProjectile.
                            weakPoint.gameObject.SetActive(false);

                            newWeakPoint.GetComponent<WeakPoint>().fadeAway = true;

                            SpriteRenderer[] allRenderers = weakPoint.transform.GetComponentsInChildren<SpriteRenderer>();

                            //If the weak point that was hit is a parent weak point, turn off it's renderer and all of its childrens' 

                            for (int i = 0; i < allRenderers.Length; i++)
                            {
                                if (allRenderers[i].gameObject.HasTag("HarpoonProjectile") == false)
                                {
                                    allRenderers[i].enabled = false;
                                }
                            }



                        }
                        else
                        {
                            weakPoint.GetComponent<WeakPoint>().CustomWeakPointEffect();

                        }

                    }

                }
                #endregion


                if (weakPoint != null)
                {
                    // Restores normal speed on the owning AI for any attached weak point, whether
                    // or not it was ripped off.
                    weakPoint.GetComponent<WeakPoint>().baseAI.harpoonSpeed = 1;
                }

                // Detaches the harpoon and starts its return.
                DropHarpoon();
            }
            #endregion
        }

    }


    /// <summary>
    /// Turns a harpoon that is out into a loose physics body: collider off, a dynamic rigidbody
    /// with drag 1 and a random spin of -50 to 50, then PushHarpoon reels it in. It does nothing
    /// when no harpoon is out.
    /// </summary>
    public void DropHarpoon()
    {
        if (harpoonThrown != null)
        {
            harpoonIsReturning = true;
            spearAnimator.CrossFade("YankHarpoon", 0.0f);
            // Matches the head's sorting order to the shaft so the two draw together once
            // unparented.
            harpoonThrown.transform.Find("HarpoonHead").GetComponent<SpriteRenderer>().sortingOrder = harpoonThrown.GetComponent<SpriteRenderer>().sortingOrder;
            harpoonThrown.transform.parent = null;
            // A one second lockout on new throws. ReturnHarpoon raises it further while reeling.
            switchTimer = 1;
            playerController.isHarpooning = false;
            playerController.harpoonTarget = null;
            Vector2 direction = (transform.position - harpoonThrown.transform.position).normalized;
            harpoonThrown.GetComponent<BoxCollider2D>().enabled = false;
            harpoonThrown.GetComponent<Rigidbody2D>().isKinematic = false;
            harpoonThrown.GetComponent<Rigidbody2D>().drag = 1;
            harpoonThrown.GetComponent<Rigidbody2D>().angularDrag = 1;

            harpoonThrown.GetComponent<Rigidbody2D>().AddTorque(UnityEngine.Random.Range(-50, 50));

            harpoonThrown.transform.Find("HarpoonHead").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);

            GameObject parent = harpoonThrown.GetComponent<HarpoonProjectile>().newParent;

            if (parent != null)
            {
                Destroy(parent);
            }

            StartCoroutine("PushHarpoon");
        }
    }

    /// <summary>
    /// Waits 0.01 seconds, then starts the reel-in. If the harpoon was destroyed in the meantime,
    /// it tears the rope down instead and lifts the lockout.
    /// </summary>
    IEnumerator PushHarpoon()
    {
        yield return new WaitForSeconds(0.01f);

        if (harpoonThrown != null)
        {
            harpoonThrown.GetComponent<HarpoonProjectile>().isMoving = false;
            StartCoroutine("ReturnHarpoon");
        }
        else
        {
            CharacterJoint[] harpoonParts = harpoonLauncher.transform.GetComponentsInChildren<CharacterJoint>();


            for (int i = 0; i < harpoonParts.Length; i++)
            {
                Destroy(harpoonParts[i].gameObject);
            }

            Destroy(harpoonLauncher.GetComponent<RopeScript>());
            Destroy(harpoonLauncher.GetComponent<Rigidbody2D>());

            harpoonLauncher.GetComponent<LineRenderer>().enabled = false;


            switchTimer = 0;
        }

    }

    /// <summary>
    /// Moves the harpoon toward the player by one step per frame, starting a new copy of itself by
    /// name each frame rather than looping. Once the distance is 1 or less, it destroys the harpoon
    /// and rope and frees the hand for a new spear.
    /// </summary>
    IEnumerator ReturnHarpoon()
    {

        if (harpoonThrown != null)
        {

            if (!harpoonReturnAudioBegun)
            {
                AudioManager.Play(gameObject, "ANM/Harpoon/Harpoon_reel");
                harpoonReturnAudioBegun = true;
            }

            // Held at 50 on every frame, so no charge or throw can start during the reel.
            switchTimer = 50;

            float distance = Vector3.Distance(transform.position, harpoonThrown.transform.position);

            // The step grows with distance: at 8 units it is 0.05 * (8/4 + 4) = 0.3 per frame, and
            // at 1 unit it is 0.2125.
            harpoonThrown.transform.position = Vector3.MoveTowards(harpoonThrown.transform.position, transform.position, 0.05f * (distance / 4 + 4));

            yield return 0;

            // distance was measured before this frame's step, so the harpoon ends within about one
            // unit of the player.
            if (distance > 1)
            {
                StartCoroutine("ReturnHarpoon");

            }
            else
            {
                harpoonIsReturning = false;
                harpoonReturnAudioBegun = false;
                hasHarpoonReturned = true;

                AudioManager.Stop(gameObject, "ANM/Harpoon/Harpoon_reel");

                CharacterJoint[] harpoonParts = harpoonLauncher.transform.GetComponentsInChildren<CharacterJoint>();


                for (int i = 0; i < harpoonParts.Length; i++)
                {
                    Destroy(harpoonParts[i].gameObject);
                }

                Destroy(harpoonThrown);
                Destroy(harpoonLauncher.GetComponent<RopeScript>());
                harpoonLauncher.GetComponent<LineRenderer>().enabled = false;

                Destroy(harpoonLauncher.GetComponent<Rigidbody2D>());
                switchTimer = 0;

                // Clears the hand only when charging destroyed the spear. A spear still in hand is
                // kept.
                if (spearHeld == null)
                {
                    isHoldingSpear = false;
                    canSpawnNewSpear = true;
                }


                StopCoroutine("ReturnHarpoon");

            }

        }
        else
        {
            // No harpoon is left, so only the rope pieces are removed and the lockout is lifted.
            CharacterJoint[] harpoonParts = harpoonLauncher.transform.GetComponentsInChildren<CharacterJoint>();


            for (int i = 0; i < harpoonParts.Length; i++)
            {
                Destroy(harpoonParts[i].gameObject);
            }

            Destroy(harpoonLauncher.GetComponent<RopeScript>());

            if(harpoonLauncher.GetComponent<LineRenderer>() != null)
            {
                harpoonLauncher.GetComponent<LineRenderer>().enabled = false;
            }


            Destroy(harpoonLauncher.GetComponent<Rigidbody2D>());

            switchTimer = 0;

            StopCoroutine("ReturnHarpoon");
        }


    }

    /// <summary>
    /// Cancels a short charge. The level flags are cleared at once, but the timer and animator are
    /// reset only after 0.3 seconds.
    /// </summary>
    IEnumerator ResetCharge()
    {
        harpoonChargeLevelOne = false;
        harpoonChargeLevelTwo = false;
        harpoonChargeLevelThree = false;
        canHarpoon = true;
        yield return new WaitForSeconds(0.3f);
        // Until this runs, the timer keeps its value, so pressing again within 0.3 seconds resumes
        // from it without replaying the wind-up.
        harpoonChargeTimer = 0;
        spearAnimator.SetBool("throwHarpoon", false);
        spearAnimator.CrossFade("Blend Tree", 0.0f);
        spearAnimator.speed = 1;
    }

    /// <summary>
    /// Launches the held harpoon. It starts the forward swing, waits 0.15 seconds and aims from the
    /// harpoon toward the cursor. It then sets the projectile up for the reached charge level,
    /// makes it the thrown harpoon and attaches a rope. After one more second it lets a new spear
    /// spawn.
    /// </summary>
    IEnumerator FireHarpoon()
    {

        canHarpoon = false;


        spearAnimator.speed = 1;
        switchTimer = 1;
        StartCoroutine("RotateHarpoonForward");
        harpoonCharge.SetHarpoonMode(HarpoonMode.Fire);
        yield return new WaitForSeconds(0.15f);



        spearAnimator.speed = 1;
        if (!ControllerCursor.usingController)
        {
            // Aim from the harpoon itself, not the player, toward the cursor in world space.
            shootDirection = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) - (Vector2)harpoonHeld.transform.position;
            shootDirection = shootDirection.normalized;
        }
        else
        {
            shootDirection = (Vector2)Camera.main.ScreenToWorldPoint(controllerButtonPosition.position) - (Vector2)harpoonHeld.transform.position;
            shootDirection = shootDirection.normalized;
        }

        //If the thing isn't aimed at anything, just make it go forwards
        if (shootDirection == Vector2.zero)
        {
            // The aim normalizes to zero only when the cursor is exactly on the harpoon. The
            // forward point then gives the direction.
            shootDirection = (forwardPoint.position - harpoonHeld.transform.position).normalized;
        }

        Vector2 finalShootDirection = shootDirection;



        HarpoonProjectile tempHarpoonComponent = harpoonHeld.GetComponent<HarpoonProjectile>();
        tempHarpoonComponent.hasLaunched = true;
        tempHarpoonComponent.timeToDeath = 1000f;

        tempHarpoonComponent.direction = finalShootDirection;

        tempHarpoonComponent.Init();
        holdingHarpoon = false;

        // Only one harpoon can be out, so an older one is destroyed before the held one takes its
        // place.
        if (harpoonThrown != null)
        {
            Destroy(harpoonThrown);
        }

        harpoonThrown = harpoonHeld;
        harpoonThrown.GetComponent<BoxCollider2D>().enabled = true;


        RopeScript script = GameObject.Find("RopeLauncher").AddComponent<RopeScript>();

        script.appearAbove = true;




        // Speed factor, damage and knockback by level: one gives 1x, 20 and 400; two gives 1.5x,
        // 30 and 800; three gives 2x, 40 and 1200. When no level is set, the prefab's values stay.
        if (harpoonChargeLevelOne)
        {

            tempHarpoonComponent.speed = tempHarpoonComponent.speed * 1f;
            tempHarpoonComponent.damage = 20;
            tempHarpoonComponent.knockBack = 400;
        }
        else if (harpoonChargeLevelTwo)
        {
            tempHarpoonComponent.speed = tempHarpoonComponent.speed * 1.5f;
            tempHarpoonComponent.damage = 30;
            tempHarpoonComponent.knockBack = 800;
        }
        else if (harpoonChargeLevelThree)
        {

            tempHarpoonComponent.speed = tempHarpoonComponent.speed * 2f;
            tempHarpoonComponent.damage = 40;
            tempHarpoonComponent.knockBack = 1200;
        }


        canHarpoon = true;
        harpoonChargeLevelOne = false;
        harpoonChargeLevelTwo = false;
        harpoonChargeLevelThree = false;
        harpoonChargeTimer = 0;
        spearAnimator.SetBool("throwHarpoon", false);
        // Returns the arm to its idle state over 0.4 seconds.
        spearAnimator.CrossFade("New State", 0.4f);


        // One second must pass before a new spear can spawn in hand.
        yield return new WaitForSeconds(1f);




        canSpawnNewSpear = true;
        isHoldingSpear = false;
    }


    /// <summary>
    /// Runs on each frame the charge input is held. The first call plays the wind-up. The timer
    /// then climbs: at 1 the harpoon replaces the spear in hand, and the charge particles step
    /// through low, medium and high at 1, 5 and 9.
    /// </summary>
    private void ChargeHarpoon()
    {
        if (harpoonChargeTimer == 0)
        {


            spearAnimator.CrossFade("ThrowHarpoon", 0.0f);
            spearAnimator.SetBool("throwHarpoon", true);
            canHarpoon = false;
        }

        // While the timer is at or under 10 it gains two deltaTime steps per frame. Level one at 1
        // is therefore reached after about 0.5 seconds of holding, level two at 5 after about 2.5
        // seconds and level three at 9 after about 4.5 seconds.
        harpoonChargeTimer += Time.deltaTime * 1f;

        if (harpoonChargeTimer <= 10)
        {
            harpoonChargeTimer += Time.deltaTime;
        }

        if (harpoonChargeTimer >= 1)
        {
            // Freezes the wind-up pose at full draw.
            spearAnimator.speed = 0;
        }

        // Each level flag blocks its own branch from running again, so the spear is swapped for a
        // harpoon only once per charge.
        if (harpoonChargeTimer >= 1 && !harpoonChargeLevelOne && !harpoonChargeLevelTwo && !harpoonChargeLevelThree)
        {
            harpoonChargeLevelOne = true;
            // Destroys the spear in hand and any harpoon still out. The new harpoon spawns at z
            // -10, and HarpoonPosition moves it to the hand.
            Destroy(spearHeld);

            if (harpoonThrown != null)
            {
                Destroy(harpoonThrown);
            }

            harpoonHeld = (GameObject)Instantiate(harpoon, new Vector3(0, 0, -10), armRightThrowPoint.rotation);
            harpoonHeld.GetComponent<BaseProjectile>().timeToDeath = 10000f;
            holdingHarpoon = true;

            harpoonCharge.SetHarpoonMode(HarpoonMode.LowCharging);
        }
        else if (harpoonChargeTimer >= 5 && !harpoonChargeLevelTwo && !harpoonChargeLevelThree)
        {
            harpoonChargeLevelTwo = true;
            harpoonChargeLevelOne = false;

            harpoonCharge.SetHarpoonMode(HarpoonMode.MedCharging);
        }
        else if (harpoonChargeTimer >= 9 && !harpoonChargeLevelThree)
        {
            harpoonChargeLevelTwo = false;
            harpoonChargeLevelThree = true;

            harpoonCharge.SetHarpoonMode(HarpoonMode.HighCharging);
        }

    }
    #region Shoot
    /// <summary>
    /// Throws the held spear. It adds the rune components and runs their held effects, plays the
    /// throw at double animator speed and waits spearReleaseTimer. It then launches the spear
    /// toward the cursor, runs the runes' release effects, waits out the recovery and restores the
    /// animator speed and flags. It exits at once when nothing is in hand.
    /// </summary>
    IEnumerator Shoot()
    {
        if (!spearHeld)
        {
            yield break;
        }

        canShoot = false;
        //add runes while swinging back 

        spearHeld.AddComponent(rune[0].GetType());
        spearHeld.AddComponent(rune[1].GetType());
        spearHeld.AddComponent(rune[2].GetType());
        spearHeld.AddComponent(rune[3].GetType());

        //Initialize the runes the spear currently has ownership of

        BaseRune[] baseRunesHeld = spearHeld.GetComponents<BaseRune>();

        // Each rune on the spear is initialised and then given its while-held effect, before the
        // release wait begins.
        foreach (BaseRune baseRune in baseRunesHeld)
        {
            baseRune.Init();
            baseRune.SpecialEffectWhileHeld();

        }

        spearAnimator.CrossFade("ThrowSpear", 0.0f);
        spearAnimator.SetBool("throwSpear", true);
        // Doubled for the throw and halved again after the loop.
        spearAnimator.speed = spearAnimator.speed * 2;



        AudioManager.Play(gameObject, "VO/Player/OldMan/Spear_throw");

        StartCoroutine("RotateSpearForward");

        yield return new WaitForSeconds(spearReleaseTimer);




        
        // Breaks after one pass while spearHeld is still the spear just thrown. The throw repeats
        // only if spearHeld changed during the recovery wait.
        while (true)
        {
            

            spearThrown = spearHeld;

            isHoldingSpear = false;

            AudioManager.Play(gameObject, "ANM/Spear/Spear_throwWhoosh");


            if (!ControllerCursor.usingController)
            {
                // Aim from the spear's current position toward the cursor in world space.
                shootDirection = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) - (Vector2)spearHeld.transform.position;
                shootDirection = shootDirection.normalized;
            }
            else
            {
                shootDirection = (Vector2)Camera.main.ScreenToWorldPoint(controllerButtonPosition.position) - (Vector2)spearHeld.transform.position;
                shootDirection = shootDirection.normalized;
            }

            //If the thing isn't aimed at anything, just make it go forwards
            if (shootDirection == Vector2.zero)
            {
                shootDirection = (forwardPoint.position - spearHeld.transform.position).normalized;
            }

            Vector2 finalShootDirection = shootDirection;





            SpearProjectile tempSpearComponent = spearThrown.GetComponent<SpearProjectile>();
            spearThrown.GetComponent<BoxCollider2D>().enabled = true;
            tempSpearComponent.hasLaunched = true;
            tempSpearComponent.direction = (finalShootDirection);
            // Example: base damage 10 with flatDamageBonus 5 and spearDamageModifier 0.5 gives (10
            // + 5) * 1.5 = 22.5.
            tempSpearComponent.damage = (tempSpearComponent.damage + flatDamageBonus) * (1 + spearDamageModifier);

            Vector3 angle = tempSpearComponent.transform.eulerAngles;
            angle.z = Mathf.Atan2(finalShootDirection.y, finalShootDirection.x) * Mathf.Rad2Deg - 90;



            //Thrown the spear and calling Rune's specicial effect functions

            BaseRune[] baseRunesThrown = spearThrown.GetComponents<BaseRune>();

            foreach (BaseRune baseRune in baseRunesThrown)
            {
                baseRune.SpecialEffectWhileReleased();
                baseRune.isReleased = true;

            }




            // difference and newValue cancel out to spearReleaseTimer, so finalValue is
            // spearReleaseTimer / 0.25. A release time of 0.125 waits half the spearAttack clip,
            // and 0.25 waits the full clip.
            float difference = 0.25f - spearReleaseTimer;

            float newValue = 0.25f - difference;

            float finalValue = newValue / 0.25f;





            hasShot = true;

            yield return new WaitForSeconds(spearAttack.length * finalValue);


            spearAnimator.SetBool("throwSpear", false);
            spearAnimator.CrossFade("New State", 0.0f);

            if (spearThrown == spearHeld)
            {
                // Dropping the hand reference keeps the next spawn in WeaponControls from
                // destroying the spear in flight.
                spearHeld = null;
                break;
            }
        }

        spearAnimator.speed = spearAnimator.speed / 2;

        hasShot = false;
        canShoot = true;
        // Lets WeaponControls spawn the next spear.
        canSpawnNewSpear = true;


    }

    #endregion


    /// <summary>
    /// Lowers spearForwardDirection by 5 degrees every 0.05 seconds by restarting itself. From 120
    /// it reaches 90 after six steps, about 0.3 seconds. It then snaps back to 120 and, if a
    /// harpoon is in hand, fires that harpoon's launch particles.
    /// </summary>
    IEnumerator RotateSpearForward()
    {
        if (spearForwardDirection > 90)
        {
            spearForwardDirection -= 5;
        }


        yield return new WaitForSeconds(0.05f);
        if (spearForwardDirection > 90)
        {
            StartCoroutine("RotateSpearForward");
        }
        else
        {
            StopCoroutine("RotateSpearForward");
            spearForwardDirection = 120;

            if (harpoonHeld)
                harpoonHeld.GetComponent<HarpoonLaunchParticlesController>().ActivateParticles();

        }

    }

    IEnumerator RotateHarpoonForward()
    {
        if (spearForwardDirection > 90)
        {
            spearForwardDirection -= 7.5f;
        }


        yield return new WaitForSeconds(0.05f);
        if (spearForwardDirection > 90)
        {
            StartCoroutine("RotateSpearForward");
        }
        else
        {
            StopCoroutine("RotateSpearForward");
            spearForwardDirection = 120;


        }

    }

    /// <summary>
    /// Points the held spear from the player toward the cursor and places it on the throw point.
    /// Its angle is the aim angle minus spearForwardDirection minus 5. With the cursor straight
    /// right (0°) and the resting value 120 it sits at -125°, and the swing to 90 turns it to -95°.
    /// </summary>
    private void SpearPosition()
    {
        // calculates the direction the vector must be in between the cursor and the player
        if (!ControllerCursor.usingController)
        {
            aimDirection = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) - (Vector2)transform.position;
            aimDirection = aimDirection.normalized;
        }
        else
        {
            aimDirection = (Vector2)Camera.main.ScreenToWorldPoint(controllerButtonPosition.position) - (Vector2)transform.position;
            aimDirection = aimDirection.normalized;

        }

        Vector2 finalAim = aimDirection;

        if (spearHeld)
        {
            spearHeld.transform.eulerAngles = new Vector3(0f, 0f, Mathf.Atan2(finalAim.y, finalAim.x) * Mathf.Rad2Deg - spearForwardDirection - 5);
            spearHeld.transform.position = armRightThrowPoint.transform.position;
        }
    }

    /// <summary>
    /// Uses the same aim as SpearPosition, offset by spearForwardDirection + 20, so a right-facing
    /// aim at rest gives -140°. It dereferences harpoonHeld directly, and WeaponControls calls it
    /// only while holdingHarpoon is set.
    /// </summary>
    private void HarpoonPosition()
    {
        // calculates the direction the vector must be in between the cursor and the player
        if (!ControllerCursor.usingController)
        {
            aimDirection = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) - (Vector2)transform.position;
            aimDirection = aimDirection.normalized;
        }
        else
        {
            aimDirection = (Vector2)Camera.main.ScreenToWorldPoint(controllerButtonPosition.position) - (Vector2)transform.position;
            aimDirection = aimDirection.normalized;

        }

        Vector2 finalAim = aimDirection;

        harpoonHeld.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(finalAim.y, finalAim.x) * Mathf.Rad2Deg - (spearForwardDirection + 20));
        harpoonHeld.transform.position = armRightThrowPoint.transform.position;
    }
    private Vector2 RotateVector(Vector2 v, float radians)
    {
        return new Vector2
        {
            x = v.x * Mathf.Cos(radians) - v.y * Mathf.Sin(radians),
            y = v.x * Mathf.Sin(radians) + v.y * Mathf.Cos(radians)
        };
    }
}
