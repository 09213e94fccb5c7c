/*
 * Keeps this camera's orthographic size equal to its parent camera's each frame, so the background
 * zooms in step with the main view.
 */
using UnityEngine;

public class BackgroundCameraController : MonoBehaviour {

	public bool isDesertBiome = false;
	public bool isCrystalBiome = false;
	public bool isJungleBiome = false;

	private Camera thisCamera;
	private Camera mainCamera;

	// Use this for initialization
	void Start () {
		// The parent object must carry a Camera.
		mainCamera = transform.parent.GetComponent<Camera>();
		thisCamera = GetComponent<Camera>();
	}

	// Update is called once per frame
	void Update () {
		if(thisCamera.orthographicSize != mainCamera.orthographicSize) {
			thisCamera.orthographicSize = mainCamera.orthographicSize;
		}
	}

}
