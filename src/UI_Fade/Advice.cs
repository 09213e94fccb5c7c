/*
 * Shows its UI Image only after entranceTime seconds, destroys the object after entranceTime +
 * lifeSpan seconds, and removes it in any scene other than Shop.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Advice : MonoBehaviour
{
	
	public float entranceTime;
	public float lifeSpan;

	void Start () 
	{ 
		if(Application.loadedLevelName != "Shop")
		{
			Destroy(this.gameObject);
		}

		this.GetComponent<Image>().enabled = false;

		StartCoroutine ("Show", entranceTime);

		Destroy (this.gameObject, lifeSpan + entranceTime);
	}

	IEnumerator Show(float waitTime) 
	{
		yield return new WaitForSeconds(waitTime);
		this.GetComponent<Image>().enabled = true;
	}

	void Update () 
	{
	}

}
