/*
 * Marks a background piece as overlapping when it touches another background piece, and turns its
 * collider off 8 s after it starts.
 */
using UnityEngine;
using System.Collections;

public class ResetProceduralStructureInBackground : MonoBehaviour
{
	public bool isColliding = false;
    [HideInInspector]
	public float objectSize = 1;

	void Start()
	{
		StartCoroutine(DisableCollider());
		
	}

	void Update()
	{
		
	}
	
	private void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.gameObject.HasTag("BackgroundStructure"))
		{
			isColliding = true;
		}
	}

	IEnumerator DisableCollider()
	{
		yield return new WaitForSeconds(8);
		gameObject.GetComponent<Collider2D>().enabled = false;
	}
}
