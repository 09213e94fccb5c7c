/*
 * Changes the camera distance with the scroll wheel, clamps it to the min and max, and places the
 * camera that far back along negative z.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour
{
    public float cameraDistanceMax = 20f;
    public float cameraDistanceMin = 5f;
    public float cameraDistance = 10f;
    public float scrollSpeed = 0.5f;
    
    void Update()
    {
        cameraDistance = cameraDistance + (CustomControls.GetAxis("Mouse ScrollWheel")*scrollSpeed);
        cameraDistance = Mathf.Clamp(cameraDistance, cameraDistanceMin, cameraDistanceMax);
        // x and y are reset to 0 every frame, so any other horizontal placement of this object is
        // overwritten.
        transform.position = new Vector3(0,0,-cameraDistance);
        
               
        return;
    }
}
