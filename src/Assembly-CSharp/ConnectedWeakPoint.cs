/*
 * Links weak points so damage to one is copied to every point in listOfWeakPoints and reported to
 * the owning AI. Once a point is ripped, it reveals its rip sprites and either releases its
 * attached piece to fade or swaps that piece for a free-flying physics clone it rides along with.
 * Init records the starting health that later drops are measured against.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ConnectedWeakPoint : WeakPoint
{
    public bool isSnakeHead;

    public bool isCaterBody;

    private bool checkedForAnimatorOff;

    public SpriteRenderer ripPoint;

    public SpriteRenderer ripPoint2;

    private bool hasBeenFlipped;

    public GameObject attachedWeakPoint;

    public ConnectedWeakPoint[] listOfWeakPoints;

    /// <summary>
    /// Last health value seen; a drop below it is what triggers spreading the damage.
    /// </summary>
    [HideInInspector]
    public float lostHealth;

    public bool isChildWeakPoint;

    public bool moveWithoutPhysics;
    // This sets the connected parents to receive the same amount of damage

    public override void SpecialUpdate()
    {
        // Health is clamped at 0 and written to both fields of each linked point, so they don't
        // read it as a new drop. The drop is added to baseAI.currentHealth once per list entry:
        // with lostHealth 50 and health 30, each linked point gets 30 and currentHealth rises by
        // 20 for every entry.
        if (health < lostHealth)
        {
            if (health <= 0f)
            {
                health = 0;
            }
            for (int i = 0; i < listOfWeakPoints.Length; i++)
            {
                listOfWeakPoints[i].lostHealth = health;
                listOfWeakPoints[i].health = health;
                baseAI.currentHealth += (lostHealth - health);
            }
            lostHealth = health;
        }
        base.SpecialUpdate();
        // A snake head turns off its Animator once at zero health; checkedForAnimatorOff stops the
        // repeat.
        if (health <= 0f && !checkedForAnimatorOff && isSnakeHead)
        {
            GetComponent<Animator>().enabled = false;
            checkedForAnimatorOff = true;
        }
        if (ripPoint != null && hasBeenRipped && !ripPoint.gameObject.activeSelf)
        {
            ripPoint.gameObject.SetActive(true);
        }
        // Moves along direction at 6 units per second in local space, without a Rigidbody.
        if (hasBeenRipped && moveWithoutPhysics)
        {
            transform.Translate(direction * Time.deltaTime * 6f);
        }
        // hasBeenFlipped makes this run once, on the first update after ripping.
        if (hasBeenRipped && !hasBeenFlipped)
        {
            if (ripPoint != null)
            {
                ripPoint.enabled = true;
                ripPoint.color = new Color(1f, 1f, 1f, 1f);
            }
            if (ripPoint2 != null)
            {
                ripPoint2.color = new Color(1f, 1f, 1f, 1f);
            }
            hasBeenFlipped = true;
            if (isCaterBody)
            {
                attachedWeakPoint.GetComponent<WeakPoint>().fadeAway = true;
                attachedWeakPoint.transform.parent = null;
            }
            if (isChildWeakPoint)
            {
                attachedWeakPoint.transform.parent = null;
                // The attached piece is replaced by a clone marked ripped-off and fading, with a
                // gravity-free Rigidbody2D with light drag. The clone is pushed with 250 +
                // addedForce along the line from its position toward this point, and the original
                // is hidden.
                GameObject newFlipped = Instantiate(attachedWeakPoint, attachedWeakPoint.transform.position, attachedWeakPoint.transform.rotation) as GameObject;
                newFlipped.GetComponent<WeakPoint>().isRippedOff = true;
                newFlipped.transform.localScale = attachedWeakPoint.transform.localScale;
                attachedWeakPoint.SetActive(false);
                Vector2 newDirection = (transform.position - newFlipped.transform.position).normalized;
                if (newFlipped.GetComponent<Rigidbody2D>() == null)
                {
                    newFlipped.AddComponent<Rigidbody2D>();
                }
                newFlipped.GetComponent<WeakPoint>().direction = newDirection;
                newFlipped.GetComponent<Rigidbody2D>().gravityScale = 0f;
                newFlipped.GetComponent<Rigidbody2D>().drag = 0.15f;
                newFlipped.GetComponent<Rigidbody2D>().angularDrag = 0.15f;
                newFlipped.GetComponent<Rigidbody2D>().isKinematic = false;
                newFlipped.GetComponent<WeakPoint>().hasBeenRipped = true;
                newFlipped.GetComponent<WeakPoint>().fadeAway = true;
                newFlipped.GetComponent<Rigidbody2D>().AddForce(newDirection * (250f + newFlipped.GetComponent<WeakPoint>().addedForce));
                // This point becomes a child of the clone and loses its own Rigidbody2D, so it
                // moves with the clone.
                transform.parent = newFlipped.transform;
                Destroy(GetComponent<Rigidbody2D>());
            }
        }
    }

    public override void Init()
    {
        base.Init();
        // Sets the baseline for spotting damage, and hides the rip sprites with zero alpha until
        // ripping reveals them.
        lostHealth = health;
        if (ripPoint != null)
        {
            ripPoint.color = new Color(1f, 1f, 1f, 0f);
        }
        if (ripPoint2 != null)
        {
            ripPoint2.color = new Color(1f, 1f, 1f, 0f);
        }
    }
}
