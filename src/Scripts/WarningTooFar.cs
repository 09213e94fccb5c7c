/*
 * Shows a warning image once the player, while able to move, reaches warningDistance from the
 * world origin. If the player is still out after warningTimeSecs, it loads the Map level, and
 * coming back inside hides the image and cancels that timer.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class WarningTooFar : MonoBehaviour
{

	public float warningTimeSecs;
	public float warningDistance;
	GameObject player;
	PlayerController playerController;
	Image image;

	// Use this for initialization
	void Start ()
	{
		image = GetComponent<Image> ();
		image.enabled = false;
		player = MultiTags.FindWithMultiTag ("Player");
		playerController = player.GetComponent<PlayerController> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		float distance = Vector3.Distance (player.transform.position, Vector3.zero);

		// The check on image.enabled keeps the coroutine from being restarted every frame while
		// the warning is already showing.
		if (playerController.canMove && distance >= warningDistance && !image.enabled) {
			image.enabled = true;
			StartCoroutine ("WarningTimer");
		} else if (distance < warningDistance && image.enabled) {
			image.enabled = false;
			StopCoroutine ("WarningTimer");
		}
	}

	IEnumerator WarningTimer ()
	{
		yield return new WaitForSeconds (warningTimeSecs);

		Application.LoadLevel ("Map");
	}
}
