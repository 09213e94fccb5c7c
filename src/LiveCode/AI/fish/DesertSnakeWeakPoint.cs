/*
 * Extends WeakPoint with one-time reactions once a part has been ripped: a head stops animating
 * and detaches at clonePosition, the rip sprites become visible, and a caterpillar body part makes
 * its linked weak point fade and detach. Init hides the rip sprites by setting their alpha to
 * zero.
 */
using UnityEngine;

//---------- Part of the Desert Snake's Weak Point(s) & Body ----------

public class DesertSnakeWeakPoint : WeakPoint {
	
	public bool isSnakeHead;
	public bool isCaterBody;
	private bool checkedForAnimatorOff;
	
	//Rip Points
	public SpriteRenderer ripPoint;
	public SpriteRenderer ripPoint2;
	bool hasBeenFlipped;
	
	//Linked Weakpoints
	public GameObject attachedWeakPoint;
	
	//Special Functions
    public override void SpecialUpdate()
    {
        base.SpecialUpdate(); // Derived from WeakPoint.cs
        // checkedForAnimatorOff makes the head detachment run only once.
        if(hasBeenRipped && !checkedForAnimatorOff && isSnakeHead)
        {
        	GetComponent<Animator>().enabled = false;
        	transform.parent = null;
        	transform.position = clonePosition;
        	checkedForAnimatorOff = true;
        }
        
        //Caterpillar Body Changes
        if(hasBeenRipped && !hasBeenFlipped)
        {	
        	if(ripPoint != null)
        	{
        		ripPoint.color = new Color(1f, 1f, 1f, 1f);
        	}
        	if(ripPoint2 != null)
        	{
 	       		ripPoint2.color = new Color(1f, 1f, 1f, 1f);
        	}
        	hasBeenFlipped = true;
        	// A caterpillar body part needs attachedWeakPoint set, and that object must carry a
        	// WeakPoint component.
        	if(isCaterBody)
        	{
        		if(attachedWeakPoint.GetComponent<Animator>() != null)
					attachedWeakPoint.GetComponent<Animator>().enabled = false;
        		attachedWeakPoint.GetComponent<WeakPoint>().fadeAway = true;
        		attachedWeakPoint.transform.parent = null;
        	}
        }
    }
    
    //Initialize
    public override void Init()
    {
    	base.Init();
    	
		if(ripPoint != null)
		{
			ripPoint.color = new Color(1f, 1f, 1f, 0f);
		}
		if(ripPoint2 != null)
		{
			ripPoint2.color = new Color(1f, 1f, 1f, 0f);
		}
    }
}
