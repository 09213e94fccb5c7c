/*
 * Moves the camera toward a point between the mouse and the player. An empty "CameraTarget" object
 * is eased toward the midpoint of the mouse world position and the player, and it is kept within
 * maxDistance of the player. The camera then SmoothDamps so that the target sits at the center of
 * the view, and it is held within clampDistance of the target. When isSmooth is false, the camera
 * snaps onto the player.
 */
using UnityEngine;

public class SmoothCameraFollow : MonoBehaviour
{
    public float dampTime;
    public float maxDistance;
    public float clampDistance;
    [HideInInspector]
    public bool isActive;
    [HideInInspector]
    public bool isSmooth;

    private Vector3 velocity = Vector3.zero;
    private GameObject target;
    private float distance;
    private float angle;

    GameObject player;
    public Vector3 mousePosition;


    void Start()
    {
        player = GameObject.Find("Player");
        target = new GameObject();
        target.name = "CameraTarget";

        isActive = true;
        isSmooth = true;
        
    }

    void Update() {

    }

    void FixedUpdate()
    {
        if(isSmooth) {
            mousePosition = Input.mousePosition;

            mousePosition = Camera.main.ScreenToWorldPoint(mousePosition);
            mousePosition = new Vector3(mousePosition.x, mousePosition.y, 0);
            
            // A factor of 0.5 gives the exact midpoint between the mouse and the player.
            Vector3 point = Vector3.Lerp(mousePosition, player.transform.position, 0.5f);

            float originalDistance = Vector2.Distance(target.transform.position, player.transform.position);
            if ( originalDistance > maxDistance ) {
                // This pulls the target back onto the circle around the player; for example, with
                // maxDistance 5, a target 8 units away moves to 5 units away in the same
                // direction.
                target.transform.position = ( target.transform.position - player.transform.position ).normalized * maxDistance + player.transform.position;
            }
            // Each physics step covers 10% of the remaining gap, so the target eases in instead of
            // jumping.
            target.transform.position = Vector3.Lerp(target.transform.position, point, 0.1f);

            if (target && isActive) {    
                Vector3 targetPos = GetComponent<Camera>().WorldToViewportPoint(target.transform.position);
                // delta is the world offset between the target and the point at the center of the
                // view at the target's depth, so adding it to the camera position centers the
                // target.
                Vector3 delta = target.transform.position - GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0.5f, 0.5f, targetPos.z));

                Vector3 destination = transform.position + delta;

                // Smoothly move the camera towards that target position
                transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);

                // z is zeroed first so that the camera's depth of -10 does not tilt the clamp
                // direction.
                transform.position = new Vector3(transform.position.x, transform.position.y, 0); 

                originalDistance = Vector2.Distance(target.transform.position, transform.position);
                if ( originalDistance > clampDistance ) {
                    transform.position = ( transform.position - target.transform.position ).normalized * clampDistance + target.transform.position;
                }

                // Restore the z value, since this is 2d
                transform.position = new Vector3(transform.position.x, transform.position.y, -10); 
            }
        }
        else {
            transform.position = new Vector3(player.transform.position.x, player.transform.position.y, -10);
        }
        
    }
}
