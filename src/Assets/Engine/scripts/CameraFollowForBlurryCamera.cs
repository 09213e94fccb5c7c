using UnityEngine;

public class CameraFollowForBlurryCamera : MonoBehaviour {


	private Camera thisCamera;
	private Camera mainCamera;


	// Use this for initialization
	void Start () {
		// The parent must hold the main camera; its orthographic size is mirrored here every
		// frame.
		thisCamera = gameObject.GetComponent<Camera>();
		mainCamera = transform.parent.gameObject.GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () {

		if(thisCamera.orthographicSize != mainCamera.orthographicSize){
			thisCamera.orthographicSize = mainCamera.orthographicSize;
		}

	}
}
