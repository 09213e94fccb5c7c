/*
 * Tracks damage to one weak point of an enemy fish and passes it on to the fish's shared health on
 * baseAI, so that ordinary hits never take more than this point's maxHealth from the fish. Each
 * frame Update runs SpecialUpdate, which turns drops in health into damage and starts a
 * colour-and-scale pulse in WeakPointJuice. SpawnBloodOoze runs once per point: it spawns blood
 * particles, and through DisplayDamage it takes weakPointDamage from the fish. Once fadeAway is
 * set, the colliders go off and FadeAway shrinks and fades the object until it is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class WeakPoint : MonoBehaviour
{
    public float health;
    /// <summary>
    /// Health as of the last processed change. SpecialUpdate measures each new hit against it, and
    /// it stays 0 until SetHealth runs.
    /// </summary>
    protected float tempHealth;
    [HideInInspector]
    public float maxHealth;
    float damage;
    /// <summary>
    /// Sum of hits measured by SpecialUpdate. Once it reaches maxHealth, hits stop reducing the
    /// fish's health.
    /// </summary>
    [HideInInspector]
    public float totalDamage;

    public BasePathFindingAI baseAI;

    public float weakPointWeight;
    [HideInInspector]
    public bool hasBeenDestroyed = false;
    [HideInInspector]
    public bool hasBeenRemoved = false;
    [HideInInspector]
    public bool isRippedOff = false;
    /// <summary>
    /// Makes Update zero health only once, on the first frame the fish is at or below 0 health.
    /// </summary>
    bool hasSwitched = false;
    [HideInInspector]
    public float deadWaitTimer;
 
    /// <summary>
    /// JuiceLerpTime is one leg of the pulse, white to red or back. With both at 0.25, a pulse is
    /// one leg out and one back, about half a second.
    /// </summary>
    float juiceTime = 0.25f;
    float JuiceLerpTime = 0.25f;
    bool canStopJuice = false;
    [HideInInspector]
    public float juiceTimer;

    float curLerpTime;
    public Color startColor;
    public Color endColor = Color.red;

    /// <summary>
    /// Pause before a destroyed point pulses, and between its repeated pulses.
    /// </summary>
    float deadWaitTime = 0.5f;

    Vector3 startScale;
    Vector3 endScale;
    Vector3 origScale;

    float endScaleF = 1.1f;
    SpriteRenderer sprite;

    GameObject damageTextTemp;
    public GameObject damageText;

    public WeakPoint connectedWeakPoint;
    [HideInInspector]
    public float weakPointDamage;
    [HideInInspector]
    public bool fadeAway = false;
    SpriteRenderer spriteRenderers;
    /// <summary>
    /// Alpha used by FadeAway. It starts opaque and drops 0.2 per second.
    /// </summary>
    float alphaChange = 1;
    bool begunFadeAway;
    /// <summary>
    /// Seconds after fadeAway is set before FadeAway starts.
    /// </summary>
    float waitToKillTimer = 1f;
    GameObject newParticle;
    ParticleSystem[] bloodOozie;
    public bool isParentWeakPoint;
    public Transform[] childrenWeakPoints;
    public float additionalDamage;
    public float multiplyWeakPointScale = 1;

    public bool stayConnectedToHarpoon = false;
    public PlayerController playerController;
    bool stopThePush;
    [HideInInspector]
    public Vector2 direction;
    /// <summary>
    /// Seconds of pull left once a destroyed point is released from the harpoon.
    /// </summary>
    public float pullTimer = 1;
    public float addedForce;
    [HideInInspector]
    public bool isHead;
    [HideInInspector]
    public bool hasBeenRipped;
    bool isPoisoned = false;
    [HideInInspector]
    bool disableCollidersOnDeath = false;

    [HideInInspector]
    public Vector3 clonePosition;
    public GameObject replaceOnDeath;
    bool replacedOnDeath;
    SpriteRenderer[] childreRenderers2;
    public bool isKingFishHead;
    public bool effectMainFishHealth = true;
    public bool customWeakPointEffect;

    void Start ()
    {
        Init();
    }

    public virtual void Init()
    {
        childreRenderers2 = GetComponentsInChildren<SpriteRenderer>();
        playerController = GameObject.Find("Player").GetComponent<PlayerController>();
        sprite = GetComponent<SpriteRenderer>();

        
        // The pulse starts from white and stops only on a leg heading back to white.
        startColor = Color.white;

        origScale = transform.localScale;
        startScale = origScale;

        // With endScaleF 1.1, a point at scale (1,1,1) pulses up to (1.1,1.1,1.1).
        endScale = origScale * endScaleF;

        juiceTimer = 0;
        deadWaitTimer = 0;

        canStopJuice = false;
        // Stomach clones start out as removed, so SpawnBloodOoze never spawns ooze or deals
        // weakPointDamage for them.
        if (gameObject.name != "Stomach(Clone)" && gameObject.name != "Stomach(Clone)(Clone)")
        {
            hasBeenRemoved = false;
        }
        else
        {
            hasBeenRemoved = true;
        }

        StartCoroutine("SetHealth");
    }

    public virtual void CustomWeakPointEffect()
    {

    }
    
    /// <summary>
    /// Uses health after a 0.1-second wait as the baseline, so drops before then are not counted as
    /// damage. Multiplication binds first, so only additionalDamage is scaled: maxHealth 50,
    /// additionalDamage 10 and a variation of 100 give 50 + 10 * 2 = 70.
    /// </summary>
    IEnumerator SetHealth()
    {
        yield return new WaitForSeconds(0.1f);
        tempHealth = health;
        maxHealth = health;
        weakPointDamage = maxHealth+ additionalDamage * (1 + (Global.currentLevelData.enemyHealthVariation / 100));
    }

    void Update ()
    {
        // While the player is not harpooning, a destroyed point is pushed with force 200 every
        // frame until pullTimer falls below zero, about one second from the default of 1.
        if (stayConnectedToHarpoon)
        {
            
            if (hasBeenDestroyed && playerController.isHarpooning == false && pullTimer >= 0)
            {
               
               GetComponent<Rigidbody2D>().AddForce(direction * 200);
               
                pullTimer -= Time.deltaTime * 1;
            }
        }
        
    
       
        // Without baseAI nothing below runs, including fading and replacement, so the object's
        // name is logged.
        if (baseAI == null)
        {
            Debug.Log(gameObject.name);
            return;
        }

        // If the fish dies some other way, zeroing health lets SpecialUpdate mark this point
        // destroyed.
        if (baseAI.currentHealth <= 0 && hasSwitched == false)
        {
            health = 0;
            hasSwitched = true;
        }

        SpecialUpdate();

        if (fadeAway)
        {
            // Child colliders go off as well, so the point takes no hits during the wait before
            // FadeAway.
            if (!disableCollidersOnDeath)
            {
                disableCollidersOnDeath = true;
                GetComponent<Collider2D>().enabled = false;
                Collider2D[] cols = GetComponentsInChildren<Collider2D>();
                for (int i = 0; i < cols.Length; i++)
                {
                    cols[i].enabled = false;
                }
            }
            
            waitToKillTimer -= Time.deltaTime;
            if (waitToKillTimer <= 0)
            {
                FadeAway();
            }
        }

        

        // A ripped point with a replaceOnDeath prefab is swapped for that prefab once, at the same
        // pose.
        if (hasBeenRipped == true && replacedOnDeath == false && replaceOnDeath != null)
        {
            

            GameObject replacedObject = Instantiate(replaceOnDeath, transform.position, transform.rotation) as GameObject;

            replacedOnDeath = true;

            
            
            
            Destroy(gameObject);
        }

        
    }

    /// <summary>
    /// Example with maxHealth 100 and hits of 80 then 30. The first hit passes 80 to baseAI and
    /// leaves tempHealth at 20. The second gives damage 30 and totalDamage 110, so the first branch
    /// is skipped. The second branch then adds 110 - 30 - 100 = -20, so the fish loses only the 20
    /// that was left, 100 in all.
    /// </summary>
    public virtual void SpecialUpdate()
    {
        if (health < tempHealth)
        {
           

            damage = tempHealth - health;
            totalDamage += damage;

            // A total of exactly maxHealth runs this branch and leaves tempHealth at 0, so the
            // branch below does nothing.
            if (totalDamage <= maxHealth)
            {

                if (damage > 0 && effectMainFishHealth)
                {
                    baseAI.currentHealth -= damage;
                }

                tempHealth = health;

                // A hit only starts a pulse if none is running.
                if (juiceTimer == 0 )
                {
                    juiceTimer = juiceTime;
                }

            }
            if (totalDamage >= maxHealth)
            {
                // tempHealth above 0 marks the hit that crosses maxHealth. After it, tempHealth is
                // 0 or negative, so later hits no longer change the fish's health here.
                if(tempHealth >0)
                {
                    
                    if (effectMainFishHealth)
                    {
                        baseAI.currentHealth += totalDamage;
                        baseAI.currentHealth -= damage;
                        baseAI.currentHealth -= maxHealth;
                    }
                    
                    tempHealth = health;
                   
                    hasBeenDestroyed = true;
                    juiceTimer = juiceTime;
                    deadWaitTimer = deadWaitTime;
                    
                }
                
            }


        }

        if (health <= 0)
        {
            hasBeenDestroyed = true;
            
        }


        if (juiceTimer != 0)
        {
            WeakPointJuice();
        }


        // WeakPointJuice may end the pulse only after juiceTimer has run out.
        if (canStopJuice == false)
        {
            if (juiceTimer < 0)
            {
                canStopJuice = true;
            }
        }

       
      
    }




    /// <summary>
    /// Colour and scale move from their start values to their end values over JuiceLerpTime. Then
    /// each pair swaps, so the next leg runs back: white to red to white, and grow then shrink.
    /// </summary>
    public void WeakPointJuice()
    {
        if (baseAI.currentHealth <= 0)
        {
            return;
        }

        // This pause advances neither juiceTimer nor the lerp.
        if (deadWaitTimer > 0)
        {
            deadWaitTimer -= Time.deltaTime;
            return;
        }

        juiceTimer -= Time.deltaTime;

        curLerpTime += Time.deltaTime;
        if (curLerpTime <= JuiceLerpTime)
        {
            float perc = curLerpTime / JuiceLerpTime;
            Color c1 = Color.Lerp(startColor, endColor, perc);
            sprite.material.color = c1;

            Vector3 v1 = Vector3.Lerp(startScale, endScale, perc);
            transform.localScale = v1;
        }
        else
        {
           

            // endColor white means the leg just run went back to white, so stopping here leaves
            // the sprite near white and at its original scale.
            if (canStopJuice == true && endColor == Color.white)
            {
                
                    canStopJuice = false;
                    juiceTimer = 0;

                    transform.localScale = origScale;
                    // A destroyed point restarts the pulse after a pause, and it keeps pulsing
                    // until the fish's health is at or below 0.
                    if (hasBeenDestroyed)
                    {


                        deadWaitTimer = deadWaitTime;
                        juiceTimer = juiceTime;

                    }
            }
               
            else
            {
                curLerpTime = 0;
            }


            // The swap also runs when the pulse stops, which leaves startColor white and endColor
            // red for the next pulse.
            Color tempC = startColor;
            startColor = endColor;
            endColor = tempC;

            Vector3 tempV3 = startScale;
            startScale = endScale;
            endScale = tempV3;

        }



    }

    /// <summary>
    /// Resets every weak point on the fish to white and reports 1 - weakPointWeight to baseAI. It
    /// then spawns a large ooze under parent and a small one under this point, and shows the
    /// damage. hasBeenRemoved keeps it from running twice.
    /// </summary>
    public void SpawnBloodOoze(Transform parent)
    {
        if (hasBeenRemoved == false && isRippedOff == false)
        {

            WeakPoint[] weakPoints = baseAI.gameObject.GetComponentsInChildren<WeakPoint>();
            foreach (WeakPoint weakPoint in weakPoints)
            {
                weakPoint.GetComponent<SpriteRenderer>().material.color = Color.white;

            }
            baseAI.LostWeakPoint(1 - weakPointWeight);

            

            GameObject oozeObject = (GameObject)Resources.Load("ParticleEffects/Fish/FishBloodOozeLgLoad");
            GameObject largeParticle = Instantiate(oozeObject, transform.position, transform.rotation) as GameObject;
            largeParticle.transform.Rotate(new Vector3(90, 0, 0));
            largeParticle.transform.SetParent(parent);

            oozeObject = (GameObject)Resources.Load("ParticleEffects/Fish/FishBloodOozeSmLoad");
            newParticle = Instantiate(oozeObject, transform.position, transform.rotation) as GameObject;
            newParticle.transform.Rotate(new Vector3(-90, 0, 0));
            newParticle.transform.SetParent(transform);

            hasBeenRemoved = true;


            DisplayDamage();
        }
    }

    /// <summary>
    /// Called every frame once the wait ends. The first call stops particle emission, turns off
    /// colliders and lowers each renderer's sorting order by 20.
    /// </summary>
    public virtual void FadeAway()
    {
        if (begunFadeAway == false)
        {
            
            childreRenderers2 = GetComponentsInChildren<SpriteRenderer>();
            bloodOozie = GetComponentsInChildren<ParticleSystem>();

            for (int i = 0; i < bloodOozie.Length; i++)
            {
                bloodOozie[i].enableEmission = false;
            }

            spriteRenderers = GetComponent<SpriteRenderer>();

            GetComponent<Collider2D>().enabled = false;

            begunFadeAway = true;

            Collider2D[] cols = GetComponentsInChildren<Collider2D>();
            for (int i = 0; i < cols.Length; i++)
            {
                cols[i].enabled = false;
            }



            SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>();
            if (renderers != null)
            {
                for (int i = 0; i < renderers.Length; i++)
                {
                    renderers[i].sortingOrder -= 20;
                }
            }

           
        }


        // Shrinking slows with the y scale: 0.3 per second at 0.8 and above, 0.14 down to 0.5,
        // 0.06 down to 0.3 and 0.02 down to 0.15. Below that the object is destroyed, unless it is
        // a CrystalPuffling. From a scale of 1, y reaches 0.8 in about two-thirds of a second.
        if (transform.localScale.x > 0)
        {
            if (transform.localScale.y >= 0.8f)
            {
                transform.localScale = new Vector3(transform.localScale.x - Time.deltaTime * 0.02f * 15, transform.localScale.y - Time.deltaTime * 0.02f * 15, transform.localScale.z - Time.deltaTime * 0.02f * 15);
            }
            else if (transform.localScale.y < 0.8f && transform.localScale.y > 0.5f)
            {
                transform.localScale = new Vector3(transform.localScale.x - Time.deltaTime * 0.02f * 7, transform.localScale.y - Time.deltaTime * 0.02f * 7, transform.localScale.z - Time.deltaTime * 0.02f * 7);
            }
            else if (transform.localScale.y < 0.5f && transform.localScale.y > 0.3f)
            {
                transform.localScale = new Vector3(transform.localScale.x - Time.deltaTime * 0.02f * 3, transform.localScale.y - Time.deltaTime * 0.02f * 3, transform.localScale.z - Time.deltaTime * 0.02f * 3);
            }
            else if (transform.localScale.y < 0.3f && transform.localScale.y > 0.15f)
            {
                transform.localScale = new Vector3(transform.localScale.x - Time.deltaTime * 0.02f, transform.localScale.y - Time.deltaTime * 0.02f, transform.localScale.z - Time.deltaTime * 0.02f);
            }
            else if (transform.localScale.y <= 0.15f && gameObject.name != "CrystalPuffling" && gameObject.name != "CrystalPuffling(Clone)")
            {
                Destroy(gameObject);
            }
        }

        // once it's flipped...
        else
        {
            // A negative x scale is raised toward zero by the same amounts, so the mirrored point
            // shrinks without flipping back.
            if (transform.localScale.y >= 0.8f)
            {
                transform.localScale = new Vector3(transform.localScale.x + Time.deltaTime * 0.02f * 15, transform.localScale.y - Time.deltaTime * 0.02f * 15, transform.localScale.z - Time.deltaTime * 0.02f * 15);
            }
            else if (transform.localScale.y < 0.8f && transform.localScale.y > 0.5f)
            {
                transform.localScale = new Vector3(transform.localScale.x + Time.deltaTime * 0.02f * 7, transform.localScale.y - Time.deltaTime * 0.02f * 7, transform.localScale.z- Time.deltaTime * 0.02f * 7);
            }
            else if (transform.localScale.y < 0.5f && transform.localScale.y > 0.3f)
            {
                transform.localScale = new Vector3(transform.localScale.x + Time.deltaTime * 0.02f * 3, transform.localScale.y - Time.deltaTime * 0.02f * 3, transform.localScale.z- Time.deltaTime * 0.02f * 3);
            }
            else if (transform.localScale.y < 0.3f && transform.localScale.y > 0.15f)
            {
                transform.localScale = new Vector3(transform.localScale.x + Time.deltaTime * 0.02f, transform.localScale.y - Time.deltaTime * 0.02f, transform.localScale.z- Time.deltaTime * 0.02f );
            }
            else if (transform.localScale.y <= 0.15f && gameObject.name != "CrystalPuffling" && gameObject.name != "CrystalPuffling(Clone)")
            {
                Destroy(gameObject);
            }
        }
        // Alpha reaches 0 after five seconds. The white tint also clears any poison tint.
        alphaChange -= Time.deltaTime * 0.04f * 5;

        spriteRenderers.color = new Color(1, 1, 1, alphaChange);

        if (childreRenderers2 != null)
        {
            for (int i = 0; i < childreRenderers2.Length; i++)
            {
                if (childreRenderers2[i] != null)
                {
                    childreRenderers2[i].color = new Color(1, 1, 1, alphaChange);
                }
            }
        }
    }
    /// <summary>
    /// This comes on top of the damage SpecialUpdate has already passed to the fish. If the fish's
    /// health falls to 0 or below, the label shows "Dead!" in smaller text instead of the number.
    /// </summary>
    public void DisplayDamage()
    {
        damageTextTemp = Instantiate(damageText, RectTransformUtility.WorldToScreenPoint(Camera.main,transform.position), Quaternion.identity) as GameObject;
        damageTextTemp.transform.SetParent(MultiTags.FindWithMultiTag("Canvas").transform, false);

        damageTextTemp.GetComponent<DestroyOnTime>().hitTarget = transform;

        baseAI.currentHealth -= weakPointDamage;

        if (baseAI.currentHealth <= 0)
        {
            damageTextTemp.GetComponent<Text>().color = new Color(1f, 0.3f, 0.3f, 1);
            damageTextTemp.GetComponent<Text>().fontSize = 17;
            damageTextTemp.GetComponent<Text>().text = "Dead!" ;
        }
        else
        {
            damageTextTemp.GetComponent<Text>().color = new Color(1f, 0.3f, 0.3f, 1);
            damageTextTemp.GetComponent<Text>().fontSize = 25;
            damageTextTemp.GetComponent<Text>().text = weakPointDamage.ToString();
        }
    }

    public void RecievePoison(int numberOfTicks, float damagePerTick,GameObject other)
    {
        StartCoroutine(RecievePoisonCoroutine(numberOfTicks, damagePerTick,other.gameObject));
    }

    /// <summary>
    /// Each tick shows its damage, then lowers health only while it is above 0, and SpecialUpdate
    /// passes that drop on to the fish. Three ticks of 5 remove 15 health over about two seconds,
    /// and the green tint clears one second after the last tick.
    /// </summary>
    IEnumerator RecievePoisonCoroutine(int numberOfTicks, float damagePerTick,GameObject other)
    {
        isPoisoned = true;
        if (sprite != null)
        {
            sprite.color = new Color(0.5f, 1, 0.5f, sprite.color.a);
        }
        if (childreRenderers2 != null)
        {
            for (int i = 0; i < childreRenderers2.Length; i++)
            {
                childreRenderers2[i].color = new Color(0.5f, 1, 0.5f, childreRenderers2[i].color.a);
            }
        }
        for (int i = 0; i < numberOfTicks; i++)
        {
            RecieveDamage(damagePerTick, gameObject,other.gameObject);
            // The label is shown before health drops, so the tick that kills still shows its
            // number, and later ticks show "Harpoon!".
            if (health > 0)
            {
                health -= damagePerTick;
            }
            yield return new WaitForSeconds(1); 
        }
        isPoisoned = false;
        if (sprite != null)
        {
            sprite.color = new Color(1, 1, 1, sprite.color.a);
        }
        if (childreRenderers2 != null)
        {
            for (int i = 0; i < childreRenderers2.Length; i++)
            {
                childreRenderers2[i].color = new Color(1, 1, 1, childreRenderers2[i].color.a);
            }
        }
    }

    /// <summary>
    /// Only shows a label and changes no health. The label follows other, or this point when other
    /// is null, and victim must carry a WeakPoint.
    /// </summary>
    public void RecieveDamage(float damage,GameObject victim,GameObject other)
    {
        if(other == null)
        {
            other = gameObject;
        }
        GameObject newText = Instantiate(damageText, RectTransformUtility.WorldToScreenPoint(Camera.main, transform.position), Quaternion.identity) as GameObject;
        newText.transform.SetParent(GameObject.Find("GameCanvas").transform, false);
        newText.GetComponent<DestroyOnTime>().hitTarget = other.transform;
        newText.transform.position = RectTransformUtility.WorldToScreenPoint(Camera.main, other.transform.position);

        if (victim.GetComponent<WeakPoint>().health <= 0)
        {
            damage = 0;
        }
        if (victim.GetComponent<WeakPoint>().health <= 0)
        {
            newText.GetComponent<Text>().color = new Color(1f, 0.6f, 0f, 1);
            newText.GetComponent<Text>().fontSize = 17;
            newText.GetComponent<Text>().text = "Harpoon!";
        }
        else if (victim.GetComponent<WeakPoint>().health > 0)
        {
           
                newText.GetComponent<Text>().color = new Color(1f, 0.3f, 0.3f, 1);
                newText.GetComponent<Text>().fontSize = 25;
                newText.GetComponent<Text>().text = damage.ToString();
        }
    }
    
}
