/*
 * Scales a canvas item with the scroll wheel, clamped between the min and max scale, with the same
 * steps as the camera zoom.
 */
using UnityEngine;

public class CameraZoomCanvas : MonoBehaviour
{
    public GameObject canvasItem;
    public float canvasMaxScale = 1f;
    public float canvasMinScale = 0.25f;
    public float canvasScale = 1f;
    
    public float scrollSpeed = 0.5f;
    
    void Update()
    {
        canvasScale = canvasScale + (CustomControls.GetAxis("Mouse ScrollWheel")*scrollSpeed);
        canvasScale = Mathf.Clamp(canvasScale, canvasMinScale, canvasMaxScale);
        // The z scale is set to 0.
        canvasItem.GetComponent<RectTransform>().transform.localScale = new Vector3(canvasScale,canvasScale,0);
        
               
        return;
    }
}
