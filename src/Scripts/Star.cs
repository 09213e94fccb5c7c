/*
 * Once this object has been in contact with a non-Star object for colliderUpTime seconds, its
 * collider switches off for colliderResetTime seconds. Only entering a collision starts the
 * countdown. While no contact is active, the timer stays at its full value.
 */
using UnityEngine;
using System.Collections;

public class Star : MonoBehaviour {

    [SerializeField]
    private float colliderUpTime;
    [SerializeField]
    private float colliderResetTime;

    private float timer;
    private bool isColliding;

	// Use this for initialization
	void Start () {
        timer = colliderUpTime;
	}
	
	// Update is called once per frame
	void Update () {
        if (isColliding)
        {
            timer -= Time.deltaTime;
        }
        else
        {
            timer = colliderUpTime;
        }

        // Clearing isColliding makes the next frame restore the timer, so each contact starts the
        // coroutine once.
        if (timer <= 0)
        {
            isColliding = false;
            StartCoroutine(ResetCollider());
        }
	}

    IEnumerator ResetCollider()
    {
        GetComponent<Collider2D>().enabled = false;

        yield return new WaitForSeconds(colliderResetTime);

        GetComponent<Collider2D>().enabled = true;
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (!other.gameObject.HasTag("Star"))
        {
            isColliding = true; 
        }
    }
}
