using UnityEngine;
using UnityEngine.Audio;
using System.Collections;
using UnityEngine.UI;

public class HarpoonProjectile : BaseProjectile
{
    /// <summary>
    /// Starting at 2 keeps the Update countdown dormant until something sets lifeTime to 1 or less.
    /// </summary>
    float lifeTime = 2;
    [HideInInspector] public GameObject victim;

    [HideInInspector] public bool hasLaunched;
    bool hasHit;

    //weakpoint is the spot on the enemy that can be destroyed 
    [HideInInspector] public GameObject weakPoint;

    public GameObject damageText;
    GameObject damageTextTemp;
    Vector3 damageTextPosition;

    FollowTarget follow;

    HarpoonLaunchParticlesController particlesController;

    CameraFX cameraFX;

    public AudioClip[] spearHitFlesh;

    public AudioClip[] spearHitHardSurface;

    public GameObject spawnDestructible;

    Collider2D playerCollider;

    SpriteRenderer harpoonHeadSprite;

    bool stopHarpoon;

    bool hasExploded;

    bool hasStuck;

    bool finalStop;

    Transform playerTransform;

    [HideInInspector] public SpearManager spearManager;

    public GameObject emptyObject;

    [HideInInspector] public GameObject newParent;

    Vector3 adjustScale = new Vector3(1, 1, 1);

    bool hasDropped;

    bool hasLostWeakPoint;

    HUDEnemyHealth hudEnemyHealth;

	private FMOD.Studio.EventInstance harpoonHitAudio;
	private Vector3 audioEmitter;

    // Use this for initialization
    public override void Init ()
    {
        base.Init();
        harpoonHeadSprite = transform.Find("HarpoonHead").GetComponent<SpriteRenderer>();
        isPlayerSpear = true;
        playerTransform = GameObject.Find("Player").transform;
        follow = GameObject.Find("RopeLauncher").GetComponent<FollowTarget>();
        particlesController = GetComponent<HarpoonLaunchParticlesController>();
        cameraFX = GameObject.Find("Main Camera").GetComponent<CameraFX>();
        playerCollider = MultiTags.FindWithMultiTag("Player").GetComponent<Collider2D>();
        // Without this, the harpoon would collide with the player it is launched from.
        Physics2D.IgnoreCollision(playerCollider, GetComponent<Collider2D>());
        spearManager = GameObject.Find("Player").GetComponent<SpearManager>();
        hudEnemyHealth = GameObject.Find("HUDEnemyHealth").GetComponent<HUDEnemyHealth>();
    }

    // Update is called once per frame

    public void Update () {
 
        //Set LifeTime
        //LifeTime controls the HarpoonProjectile - simple :)
        if (lifeTime <= 1) {
            // The countdown only runs once lifeTime is 1 or less. It starts at 2, so it stays idle
            // until a destructible contact sets it to 1, and the drop then follows one second
            // later.
            lifeTime -= Time.deltaTime * 1;
        }

        //If it hits 0 then get rid harpooon
        if (lifeTime <= 0) {
            GameObject.Find("Player").GetComponent<SpearManager>().DropHarpoon();
            // Going back to 2 puts lifeTime above the countdown threshold, so DropHarpoon fires
            // once per countdown and not every frame.
            lifeTime = 2;
        }
        //TimeToDeath controls how long it takes before the thing is destroyed this lets us do cool stuff when the time hits 0 or 0.6 etc
        //I.E At 0.6 we start to speed up the retraction of projectile so that it snaps into the players hand
        //If TimeToDeath is 0 do this
        if (timeToDeath <= 0)
        {
            //Get rid of targeting
            follow.adjustPosition = false;
            //get rope thing for harpoon
            Destroy(GameObject.Find("RopeLauncher").GetComponent<RopeScript>());
            Destroy(GameObject.Find("RopeLauncher").GetComponent<LineRenderer>());
            Destroy(GameObject.Find("RopeLauncher").GetComponent<Rigidbody2D>());

            //an array were we can select all the childern of this particle system 
            CharacterJoint[] particleSystems;
            //set this to all the childern
            particleSystems = GameObject.Find("RopeLauncher").transform.GetComponentsInChildren<CharacterJoint>();

            //then destroy them, as at the moment we have control over these childern "rope" components
            for (int i = 0; i < particleSystems.Length; i++)
            {
                // Each rope segment carries a CharacterJoint, so destroying those objects removes
                // the whole rope chain.
                Destroy(particleSystems[i].gameObject);
            }

            //just removes the little bit of water foam that is left behind
            var wake = transform.Find("Wake").gameObject;
            // The wake is detached first so it outlives the harpoon's own Destroy below and fades
            // out over 5 seconds.
            wake.transform.parent = null;
            Destroy(wake.gameObject, 5);

            //if new parent is not null
            if (newParent != null)
            {
                // newParent is a child of whatever was hit, so destroying the harpoon does not
                // remove it.
                Destroy(newParent);
            }
            //harpoon projectile now get destroyed
            Destroy(gameObject);
        }
        //Once time to death hits 0 the projectile will no longer move so
        //By just setting it to 0 we are able to do cool stuff as mentioned earlier like have extra enemies swim towards the projectile in spato time etc
        if (timeToDeath >= 0)
        {
            timeToDeath -= Time.deltaTime;
        }
        //below moves the rope target towards the harpoon
        //by a certain amount of time it will snap back
        if (timeToDeath <= 0.6f && timeToDeath >= 0.05f)
        {
            // This moves the rope target 25 units per second. Over the 0.55 s window from 0.6 down
            // to 0.05 it covers at most about 13.75 units.
            float step = 25 * Time.deltaTime;
            follow.targetPosition =  Vector3.MoveTowards(follow.targetPosition, transform.position, step);
        }

        //gets the distance from the player and the harpoon and converts it back into a float
        float playerDistance = Vector2.Distance(playerTransform.position, transform.position);

        //if the harpoone is greater then 20 we need to drop it - because we are hitting the fish to far away and a delay may occur - this prevents that from happening
        if (playerDistance > 20 && !hasDropped)
        {
            //set the harpoons speed tooo 0
            speed = 0;
            // hasDropped makes the distance drop happen only once, even while the harpoon stays
            // past 20 units.
            hasDropped = true;
            spearManager.DropHarpoon();
        }
        //if the player is harpooning move the harpoon to the same position as the parent - usuall in a fish in this case - keeps it lodged in there 
        if (playerController.isHarpooning && newParent != null)
        {
            //sets it to the position and rotation of the fish
            transform.position = newParent.transform.position;
            // The harpoon is not parented to the fish. newParent is, so copying its pose every
            // frame makes the harpoon follow the fish.
            transform.rotation = newParent.transform.rotation;
        }

        //if the weakpoint is null before the harpoon has hit the fish - get rid of the harp
        if (weakPoint == null && lifeTime > 5)
        {
            Destroy(gameObject);
        }
		
		if (victim != null)
		{	
            // set the audio emitter vector after the safety check
            audioEmitter = victim.gameObject.transform.position;

            // call the to3DAttributes method that returns a 3D attributes structure containing position, velocity and forward orientation
            FMOD.Studio.ATTRIBUTES_3D attributes = FMOD.Studio.UnityUtil.to3DAttributes(audioEmitter);

            // set the 3D attributes for the FMOD sound event
            harpoonHitAudio.set3DAttributes(attributes);
		}
    }

    void OnCollisionStay2D (Collision2D other) {
        //if it hits a destructible AKA barrel then fire off these commands
        if (other.gameObject.HasTag("Destructible") && hasLaunched)
        {
            // hasExploded keeps the destructible effect to one spawn per harpoon, although this
            // callback runs every physics step of contact.
            if (!stopHarpoon && !hasExploded)
            {
                //create a new contact point called a for the object gameobject we just hit
                ContactPoint2D a = other.contacts[0];
                hasExploded = true;
                //spawn an explosion at the point with the harpoon's rotation
                Instantiate(spawnDestructible, a.point, transform.rotation);
                //remove the wake
                Destroy(transform.Find("Wake").gameObject, 5);
            }

            //start to try and stop
            StartCoroutine("Stop");

            // stopHarpoon only becomes true inside Stop after its 0.05 s wait, so this block is
            // skipped for the first contact steps.
            if (stopHarpoon)
            {
                //set the harpoon as the child off what we just hit aka enemy or normal thing
                transform.parent = other.transform;
                // The upper bound skips a harpoon already held at 5000. The lower bound of 0.65
                // skips one that has already passed the 0.6 mark, where retraction starts.
                if (timeToDeath >= 0.65f && timeToDeath <= 2000)
                {
                    playerController.harpoon = gameObject;
                    // At 5000 the countdown in Update would take about 83 minutes to reach 0, so
                    // the harpoon is in effect held until something else shortens it.
                    timeToDeath = 5000;
                    playerController.isHarpooning = true;
                }
                //harpoon is lodged in object
                harpoonHeadSprite.sortingOrder = -25;
                //stop the particle effects
                particlesController.DeactivateParticles();
                GetComponent<Rigidbody2D>().isKinematic = true;
                isMoving = false;
            }
        }

        //if it isnt moving and it hits a destructible then enable forces
        if (!isMoving && other.gameObject.HasTag("Destructible"))
        {
            // This is reset to 1 on every stay call, so the one-second countdown in Update only
            // finishes after this contact stops being reported.
            lifeTime = 1;

            //enable forces
            GetComponent<Rigidbody2D>().isKinematic = false;
        }
    }

    IEnumerator Stop () {

        //wait before stopping so that it has travelled further then just its lenght in the event of a destructible
        yield return new WaitForSeconds(0.05f);

        // Stop is started on every stay call. Only the first instance to finish its wait passes
        // this check, and the later ones find stopHarpoon already set.
        if (!stopHarpoon)
        {
            //harpoon is lodged in object
            harpoonHeadSprite.sortingOrder = -25;
            //stop the particle effects
            particlesController.DeactivateParticles();
            GetComponent<Rigidbody2D>().isKinematic = true;
            isMoving = false;
            stopHarpoon = true;

            //just wait to reduce the springiness of harpoon
            yield return new WaitForSeconds(0.3f);
            // The 0.3 s wait here happens after the harpoon is stopped, so the drop comes 0.35 s
            // after the first contact.
            spearManager.DropHarpoon();
        }
    }
    //this is where all the magic happens
    void OnTriggerStay2D(Collider2D other) {
        //if hte thing that is moving does not have the identification hard surface etc
        if (isMoving  
            && !other.gameObject.HasTag("HardSurface") && hasLaunched) {
            //does identification of what we hit
            if (other.gameObject.HasTag("WeakPoint")) {
                cameraFX.Shake(0, 0, 0);
                weakPoint = other.gameObject;
            } else if (other.gameObject.HasTag("NormalFish")) {
                //shake the camera a little
                cameraFX.Shake(0, 0, 0);
                //the victim is that thing - so the frog etc it`s basically a generic name
                victim = other.gameObject;
            } else if (other.gameObject.HasTag("NormalFishInner"))
            {
                cameraFX.Shake(0, 0, 0);
                // Each NormalFishInner tag marks how deep the collider sits below the fish root.
                // This one walks up one parent; Inner2 to Inner4 walk up two to four. victim must
                // end up as the object carrying BasePathFindingAI, PolyNavAgent and Rigidbody2D.
                victim = other.transform.parent.gameObject;
            } else if (other.gameObject.HasTag("NormalFishInner2"))
            {
                cameraFX.Shake(0, 0, 0);
                victim = other.transform.parent.transform.parent.gameObject;
            }

            else if (other.gameObject.HasTag("NormalFishInner3"))
            {
                cameraFX.Shake(0, 0, 0);
                victim = other.transform.parent.transform.parent.transform.parent.gameObject;
            }

            else if (other.gameObject.HasTag("NormalFishInner4"))
            {
                cameraFX.Shake(0, 0, 0);
                victim = other.transform.parent.transform.parent.transform.parent.transform.parent.gameObject;
            }
            else
            {
                // Any other tag leaves at once, so the harpoon does not stick and takes no damage
                // roll.
                return;
            }

            //if the victim is not null then do this important :)
            if (victim != null && !hasHit)
            {
                //set up a random variable multiplier then set the damage then times it by the random variable
                float hitRandom = Random.Range(0.8f, 1.2f);
                // The roll overwrites damage and truncates it, for example 10 * 1.13 = 11.3
                // becomes 11.
                damage = (int)(damage * hitRandom);
                //has now hit the target
                hasHit = true;

                //Play the FMOD sound with 3D coordinates
				harpoonHitAudio = FMOD_StudioSystem.instance.GetEvent("event:/VFX/Harpoon/Harpoon_impactFish");
				harpoonHitAudio.start();
				// Releasing right after start lets FMOD free the instance once the sound finishes,
				// without stopping it now.
				harpoonHitAudio.release();

                //if the enemy is already dead don't do any damage
                if (victim.GetComponent<BasePathFindingAI>().currentHealth <= 0)
                {
                    // A target already at 0 health or less takes no damage, and the text below
                    // then shows "Dead!".
                    damage = 0;
                }

                //if this victim is a piranha or minnow knock it back less than other fish
                if (victim.name == "Piranha(Clone)" || victim.name == "Minnow(Clone)")
                {
                    // The name check depends on the "(Clone)" suffix that Instantiate adds. As an
                    // example, a knockBack of 300 becomes 40.
                    knockBack = knockBack / 7.5f;
                }      

                //gets the victims current health and takes away the damage this has been rolled since he last was able to be hit
                victim.GetComponent<BasePathFindingAI>().currentHealth -= damage;
                //set speed of harpoon small after hit
                victim.GetComponent<PolyNavAgent>().harpoonSpeed = 0.5f;

                //adds force to the victims rigidbody. we use the vector3 direction unit vector and then times it by the knockback amount to get a true vector and the knockback 
                //using a force rather than a transform means that it will take into account the weight etc 
                victim.transform.GetComponent<Rigidbody2D>().AddForce(direction * knockBack);

                //instantiates a damage text thing we have setup as a UI  element
                damageTextTemp = Instantiate(damageText, RectTransformUtility.WorldToScreenPoint(Camera.main, transform.position), (Quaternion.identity))as GameObject;
                //sets its position to the harpoon instead of just spawning on the edge where the text thing is 
                damageTextTemp.transform.SetParent(MultiTags.FindWithMultiTag("Canvas").transform, false);
                damageTextTemp.GetComponent<DestroyOnTime>().hitTarget = transform;
   

                //if he has died put this text on
                if (victim.GetComponent<BasePathFindingAI>().currentHealth <= 0)
                {
                    damageTextTemp.GetComponent<Text>().color = new Color(1, 0.3f, 0.3f, 1);
                    damageTextTemp.GetComponent<Text>().fontSize = 17;

                    damageTextTemp.GetComponent<Text>().text = "Dead!";
                }
                else
                {                      
                    //else just set the colours etc and put the damage in there
                    damageTextTemp.GetComponent<Text>().color = new Color(1, 0.3f, 0.3f, 1);
                    damageTextTemp.GetComponent<Text>().fontSize = 25;
                    damageTextTemp.GetComponent<Text>().text = damage.ToString();
                }

                playerController.harpoonTarget = victim;

                hudEnemyHealth.SetEnemy(victim.GetComponent<BasePathFindingAI>());
            }

            //if we hit the weakpoint do this stuff
            if (weakPoint != null && !hasHit)
            {
                //take this around the same stuff as before
                float hitRandom = Random.Range(0.8f, 1.2f);
                // The victim block sets hasHit, so at most one of the two damage blocks ever runs
                // for one harpoon, and the victim block takes precedence.
                damage = (int)(damage * hitRandom);
                hasHit = true;
                //play a random thing from the selection of sounds
                int hitSound = Random.Range(0, spearHitFlesh.Length);
                // The int overload of Random.Range excludes its maximum, so the index stays within
                // the array. An empty array would throw here.
                GetComponent<AudioSource>().PlayOneShot(spearHitFlesh[hitSound], 1f);

                //if the enemys health is less then 0 then don't take away any more health
                if (weakPoint.GetComponent<WeakPoint>().health <= 0)
                {
                    damage = 0;
                }
                //set the enemys speed back some
                weakPoint.GetComponent<WeakPoint>().baseAI.harpoonSpeed = 0.5f;

                //works almost the same message as above
                weakPoint.GetComponent<WeakPoint>().health -= damage;

                damageTextTemp = Instantiate(damageText, RectTransformUtility.WorldToScreenPoint(Camera.main, transform.position), (Quaternion.identity))as GameObject;
                damageTextTemp.transform.SetParent(MultiTags.FindWithMultiTag("Canvas").transform, false);
                damageTextTemp.GetComponent<DestroyOnTime>().hitTarget = transform;
   
                //if the enemy is dead show the text 
                if (weakPoint.GetComponent<WeakPoint>().health <= 0)
                {
                    damageTextTemp.GetComponent<Text>().color = new Color(1, 0.6f, 0, 1);
                    damageTextTemp.GetComponent<Text>().fontSize = 17;

                    damageTextTemp.GetComponent<Text>().text = "Rip It!";
                }
                else if (weakPoint.GetComponent<WeakPoint>().health > 0)
                {
					//else if he is not dead give him some damage
                    damageTextTemp.GetComponent<Text>().color = new Color(1, 0.3f, 0.3f, 1);
                    damageTextTemp.GetComponent<Text>().fontSize = 25;
                    damageTextTemp.GetComponent<Text>().text = damage.ToString();
                }

                // harpoonTarget is set to the AI that owns the weak point, not to the weak point
                // itself.
                playerController.harpoonTarget = weakPoint.GetComponent<WeakPoint>().baseAI.gameObject;

                hudEnemyHealth.SetEnemy(weakPoint.GetComponent<WeakPoint>().baseAI);
            }
            //if we hit something that has a physics component that isn't hard and has something just stuck with it
            if (other != null && !hasStuck)
            {
                //just random randomly damage the enemy
                float hitRandom = Random.Range(0.8f, 1.2f);
                // This roll changes only the stored damage. The value already applied and shown
                // above stays as it was.
                damage = (int)(damage * hitRandom);

                // hasStuck, together with the disabled collider, makes the sticking run only once.
                // The empty newParent created below keeps following the hit object.
                hasStuck = true;
                //tell the harpoon is no longer moving
                isMoving = false;

                //disable forces from acting on the harpoon - set is kinematic
                GetComponent<Rigidbody2D>().isKinematic = true;

                //disable collider so it wont pick up more weakpoints etc - disables weakpoint collider
                GetComponent<Collider2D>().enabled = false;

                //if the harpoon is just about to die stop it being to snug
                if (timeToDeath >= 0.65f)
                {
                    // The same 0.65 threshold as in OnCollisionStay2D keeps a harpoon that has
                    // begun retracting from being held again.
                    playerController.harpoon = gameObject;
                    timeToDeath = 5000;
                    playerController.isHarpooning = true;
                }

                //THIS IS WHERE THE MAGIC HAPPENS - aka it gets stuck on the enemy and not the harpoon travelling
                //create a new empty thing and set it to where the harpoon is
                newParent = Instantiate(emptyObject, transform.position, transform.rotation) as GameObject;
                //set the parent as what the harpoon just hit
                newParent.transform.parent = other.transform;
                //then turn off the particle effects
                particlesController.DeactivateParticles();
                //remove the wake
                Destroy(transform.Find("Wake").gameObject, 5);
            }
        }
        //if the thing we just hit was hard aa a statue etc
        else if (other.gameObject.HasTag("HardSurface") && hasLaunched && !hasHit)
        {
            // hasHit is set first, so a block happens only once and later contacts cannot apply
            // damage.
            hasHit = true;
            //DO SOME SHAKING
            cameraFX.Shake(0, 0, 0);
            //create some text and say its a block text
            damageTextTemp = Instantiate(damageText, RectTransformUtility.WorldToScreenPoint(Camera.main, transform.position), (Quaternion.identity))as GameObject;
            damageTextTemp.transform.SetParent(GameObject.Find("GameCanvas").transform, false);
            damageTextTemp.GetComponent<DestroyOnTime>().hitTarget = transform;
            damageTextTemp.GetComponent<Text>().color = new Color(1, 1, 0, 1);
            damageTextTemp.GetComponent<Text>().fontSize = 17;
            damageTextTemp.GetComponent<Text>().text = "Block!";

            //play a random sound add a random componenet
            int hitSound = Random.Range(0, spearHitHardSurface.Length);
            GetComponent<AudioSource>().PlayOneShot(spearHitHardSurface[hitSound],0.6f);

            //stop the harpoon then set how long it should live for bear in mind this isnt usually matched because it calls dropHarpoon
            isMoving = false;
            // Setting this to 2 keeps it above the 0.6 retraction window for about 1.4 s.
            timeToDeath = 2;

            //add force in the distance it was travelling so it imitates the harpoon bobbing off 
            float hitForce = Random.Range(100,300);
            // The force pushes against the direction of travel. The int overload gives a whole
            // number from 100 to 299.
            GetComponent<Rigidbody2D>().AddForce(-direction.normalized * hitForce);

            //adds some torque to it so it bends back
            float torqueForce = Random.Range(0,2);
            // Random.Range(0,2) with ints returns only 0 or 1, which makes this a coin flip for
            // the spin direction.
            if(torqueForce == 1)
            {
                torqueForce = Random.Range(300,1500);
            }
            else
            {
                // A negative torque turns the harpoon the opposite way from the branch above.
                torqueForce = Random.Range(-300,-1500);
            }
           
            //disable collider
            GetComponent<BoxCollider2D>().enabled = false;
            GetComponent<Rigidbody2D>().AddTorque(torqueForce);

            //set the harpoon to go back in the background so it looks sea
            gameObject.GetComponent<SpriteRenderer>().sortingOrder = -10;
            gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "Default";

            //remove the particle system for a harpoon
            particlesController.DeactivateParticles();
            //remove the wake
            Destroy(transform.Find("Wake").gameObject, 5);
            //drop the spear - make it fall down
            spearManager.DropHarpoon();
        }
    }
}
