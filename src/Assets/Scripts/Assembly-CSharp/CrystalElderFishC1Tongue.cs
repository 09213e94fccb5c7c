/*
 * Handles hits on the boss tongue: spear hits lower the linked weak point's health and embed the
 * spear in the tongue. Harpoon hits attach the harpoon and put the player into harpooning toward
 * that weak point's AI object. Update reveals tongueInner once the weak point is destroyed.
 */
using UnityEngine;

public class CrystalElderFishC1Tongue : MonoBehaviour
{
    public WeakPoint weakPoint;

    private GameObject damageTextTemp;

    public GameObject damageText;

    private float damage;

    private PlayerController playerController;

    public bool isParent;

    public Animator animator;

    private bool hasSwitched;

    public GameObject tongueInner;

    private bool hasSwitched2;

    private void Start()
    {
        playerController = GameObject.Find("Player").GetComponent<PlayerController>();
    }

    private void Update()
    {
        // The second flag makes the reveal happen once; a null tongueInner is skipped.
        if (weakPoint.hasBeenDestroyed && !hasSwitched2)
        {
            if (tongueInner != null)
            {
                tongueInner.SetActive(value: true);
            }
            hasSwitched2 = true;
        }
        if (isParent && !hasSwitched)
        {
            hasSwitched = true;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (MultiTagsHelperMethods.HasTag(other.gameObject, "PlayerSpear"))
        {
            // The spear's damage is subtracted directly from the weak point's health.
            damage = other.GetComponent<SpearProjectile>().damage;
            weakPoint.health -= damage;
            HitFunction(other.gameObject);
        }
        else if (MultiTagsHelperMethods.HasTag(other.gameObject, "HarpoonProjectile"))
        {
            HitFunction2(other.gameObject);
        }
    }

    /// <summary>
    /// Embeds the spear: it is shrunk, drawn behind, parented to the tongue so it moves with it,
    /// and its head sprite is hidden.
    /// </summary>
    private void HitFunction(GameObject spear)
    {
        BaseRune[] components = spear.GetComponents<BaseRune>();
        spear.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        spear.GetComponent<SpriteRenderer>().sortingOrder = -2;
        spear.transform.parent = base.gameObject.transform;
        spear.transform.Find("SpearHead").GetComponent<Renderer>().enabled = false;
    }

    /// <summary>
    /// Freezes the harpoon in place by stopping it, making it kinematic and disabling its collider.
    /// It then parents the harpoon to the tongue and points the player's harpoon state and the
    /// harpoon's weakPoint at this tongue's weak point.
    /// </summary>
    private void HitFunction2(GameObject spear)
    {
        damage = spear.GetComponent<HarpoonProjectile>().damage;
        spear.transform.parent = base.transform;
        spear.GetComponent<SpriteRenderer>().sortingOrder = -2;
        spear.GetComponent<HarpoonProjectile>().isMoving = false;
        spear.GetComponent<Rigidbody2D>().isKinematic = true;
        spear.GetComponent<Collider2D>().enabled = false;
        spear.transform.Find("HarpoonHead").GetComponent<Renderer>().enabled = false;
        spear.GetComponent<HarpoonLaunchParticlesController>().DeactivateParticles();
        playerController.harpoonTarget = weakPoint.baseAI.gameObject;
        playerController.harpoon = spear.gameObject;
        playerController.isHarpooning = true;
        spear.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        spear.GetComponent<HarpoonProjectile>().weakPoint = weakPoint.gameObject;
    }
}
