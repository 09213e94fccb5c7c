/*
 * Picks a target among objects entering its trigger. Only objects on layer 11 count, and the first
 * one becomes closestTarget. A later entrant replaces it only if it is nearer to the mouse
 * cursor's world position, with both distances measured at the moment of entry.
 */
using UnityEngine;

public class HeatSeekerLockon : MonoBehaviour {

    public GameObject closestTarget;
    private GameObject currentTarget;
    
    private void OnTriggerEnter2D(Collider2D collider)
    {
        Debug.Log("GETTING TARGET");

        if(collider.gameObject.layer == 11)
        {
            Debug.Log("TARGET IS AN ENEMY");
            currentTarget = collider.gameObject;
            Debug.Log(currentTarget);

            if (closestTarget == null)
            {
                closestTarget = currentTarget;
                Debug.Log("First closest object is " + closestTarget);
            }
            else if (Vector2.Distance(currentTarget.transform.position, Camera.main.ScreenToWorldPoint(Input.mousePosition)) < Vector2.Distance(closestTarget.transform.position, Camera.main.ScreenToWorldPoint(Input.mousePosition)))
                {
                    closestTarget = currentTarget;
                Debug.Log("New Closest Target is " + closestTarget);
            }
        }
    }
    
}
