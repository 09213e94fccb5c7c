/*
 * Base class for spear runes that exist as pickup items. Each frame, UpdateBehavior calls
 * OnRelease once when the spear is released and then SpecialEffectWhileReleased every frame, or
 * calls SpecialEffectWhileHeld while the spear is held. It also runs the post-drop delay before
 * the rune can be picked up again. Subclasses override these virtual hooks and the equip and
 * unequip pair.
 */
using UnityEngine;

public class BaseRune : BasePickup
{
    [HideInInspector]
    public bool isHeld;
    [HideInInspector]
    public bool isReleased;
    [HideInInspector]
    public bool stayActive;
    /// <summary>
    /// Ensures OnRelease fires only once per release; Init resets it.
    /// </summary>
    private bool hasOnReleasedBeenCalled;

    public float damageModifier;
    public float knockBackModifer;
    protected GameObject runeParticlesTemp;

    public GameObject target;

    void Start()
    {
        base.Start();
    }

    public virtual void Init()
    {
        base.Init();
        spearProjectile = GetComponent<SpearProjectile>();
        hasOnReleasedBeenCalled = false;
    }

    public override void UpdateBehavior()
    {
        base.UpdateBehavior();

        if (isReleased)
        {
            if (!hasOnReleasedBeenCalled)
            {
                OnRelease();
                hasOnReleasedBeenCalled = true;
            }
            SpecialEffectWhileReleased();
        }
        else if (isHeld)
        {
            SpecialEffectWhileHeld();
        }

        // After OnDrop, the rune gets one random push and becomes collectable once pickUpTimer
        // reaches 2.5. The timer does not advance while the inventory is open.
        if (canBePickedUp == false && !inventory.inventoryIsOpen)
        {
            pickUpTimer += Time.deltaTime * 1.0f;

            if (pushThis)
            {
                GetComponent<Rigidbody2D>().AddForce(new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f)).normalized * pushForce);
                pushThis = false;
            }

            if (pickUpTimer >= 2.5f)
            {
                canBePickedUp = true;
            }
        }
        
    }

    public virtual void OnEquip()
    {
        
    }

    public virtual void OnRelease()
    {
        if (spearProjectile != null)
        {
            spearProjectile.AddRuneParticle(runeParticlesTemp, itemQuality);
        }
    }

    public virtual void SpecialEffectWhileReleased()
    {

    }

    public virtual void SpecialEffectWhileHeld()
    {

    }

    public virtual void OnUnequip()
    {
    }

    public virtual void OnDrop()
    {
        canBePickedUp = false;
        pushThis = true;
    }

    /// <summary>
    /// Rotates the vector counterclockwise by the angle in radians; for example, (1,0) rotated by
    /// π/2 gives about (0,1).
    /// </summary>
    public Vector2 RotateVector(Vector2 v, float radians)
    {
        return new Vector2
        {
            x = v.x * Mathf.Cos(radians) - v.y * Mathf.Sin(radians),
            y = v.x * Mathf.Sin(radians) + v.y * Mathf.Cos(radians)
        };
    }
}
