/*
 * Lodges player projectiles that enter this trigger onto its weak point. A spear subtracts its
 * damage from the shared WeakPoint's health, then is shrunk, parented here and drawn behind the
 * enemy. A harpoon is frozen in place, parented here and handed to the PlayerController, with the
 * weak point's AI body as the harpooning target.
 */
using UnityEngine;

public class WeakPointAttachment : MonoBehaviour
{
    public WeakPoint weakPoint;
    GameObject damageTextTemp;
    public GameObject damageText;
    float damage;
    PlayerController playerController;
    bool hasSwitched = false;
    bool hasSwitched2 = false;

    void Start() {
        // HitFunction2 writes harpoon state into this controller, so an object named "Player"
        // carrying a PlayerController must exist when this runs.
        playerController = GameObject.Find("Player").GetComponent<PlayerController>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Only the spear branch changes weakPoint.health; the harpoon branch attaches the
        // projectile and hands it to the player.
        if (other.gameObject.HasTag("PlayerSpear"))
        {
            damage = other.GetComponent<SpearProjectile>().damage;
            weakPoint.health -= damage;
            HitFunction(other.gameObject);
        }

        else if (other.gameObject.HasTag("HarpoonProjectile"))
        {
            HitFunction2(other.gameObject);
        }
    }

    void HitFunction(GameObject spear)
    {

        BaseRune[] attachedRunes = spear.GetComponents<BaseRune>();

        //Make object smaller
        spear.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        //Put below enemy for meshcombine enemies
        spear.GetComponent<SpriteRenderer>().sortingOrder = -2;

        // Once parented, the spear moves with the weak point and looks stuck in it.
        spear.transform.parent = this.gameObject.transform;
        spear.transform.Find("SpearHead").GetComponent<Renderer>().enabled = false;

    }
    void HitFunction2(GameObject spear)
    {
        damage = spear.GetComponent<HarpoonProjectile>().damage;
        spear.transform.parent = this.transform;

        spear.GetComponent<SpriteRenderer>().sortingOrder = -2;
        // Stopping the projectile, making its body kinematic and turning off its collider keep
        // physics from moving it and keep it from entering more triggers.
        spear.GetComponent<HarpoonProjectile>().isMoving = false;
        spear.GetComponent<Rigidbody2D>().isKinematic = true;
        spear.GetComponent<Collider2D>().enabled = false;
        spear.transform.Find("HarpoonHead").GetComponent<Renderer>().enabled = false;
        spear.GetComponent<HarpoonLaunchParticlesController>().DeactivateParticles();
        // The target is the GameObject of the AI that owns the weak point, not the weak point
        // itself; the harpoon is told about the weak point separately below.
        playerController.harpoonTarget = weakPoint.baseAI.transform.gameObject;
        playerController.harpoon = spear.gameObject;
        playerController.isHarpooning = true;

        spear.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

        spear.GetComponent<HarpoonProjectile>().weakPoint = weakPoint.transform.gameObject;
    }
}
