using UnityEngine;

public class SmoothCameraFollowA : MonoBehaviour
{
    public float dampTime = 0.15f;
    public float moveSpeed = 3.0F;
    public float maxDistance = 2f;
    
    private Vector3 velocity = Vector3.zero;
    private float distance;
    private GameObject target;
    private float angle;
    
    GameObject player;
    Vector3 mousePosition;
    
    void Start() {
        player = GameObject.Find("Player");
        target = new GameObject();
        target.name = "CameraTargetPos";
    }
    
    void Update() 
    {

    }

    /// <summary>
    /// mouseMoveSpeed depends only on moveSpeed. For 3 it is about 0.06, so the target covers about
    /// 6% of the way to the mouse each step.
    /// </summary>
    void FixedUpdate()
    {
        // Get the speed multiplier
        float mouseMoveSpeed = Mathf.SmoothStep(0.0F, moveSpeed, Mathf.SmoothStep(0.0F, moveSpeed, 0.1f));
        
        // Get mouse position on the screen
        mousePosition = Input.mousePosition;
        
        // Translate into world point
        mousePosition = Camera.main.ScreenToWorldPoint(mousePosition);
        
        // Calculate distance
        float mouseDistance = Vector2.Distance(mousePosition, player.transform.position);
        
        // Snap target pos to max distance from player
        if(mouseDistance < maxDistance) {
            // Inside maxDistance the target collapses onto the player. Outside it, the target sits
            // exactly maxDistance away in the direction it was eased toward. A zero direction
            // normalizes to zero, which leaves the target on the player.
            distance = 0;
        }
        else {
            distance = maxDistance;
        }
        
        // Move target pos to the mouse
        target.transform.position = Vector2.Lerp(target.transform.position, mousePosition, mouseMoveSpeed);

        // Snap target pos to max distance from player
        target.transform.position = (target.transform.position - player.transform.position).normalized * distance + player.transform.position;

        if (target) {   // Make the camera look at the target         
            Vector3 targetPos = GetComponent<Camera>().WorldToViewportPoint(target.transform.position);
            Vector3 delta = target.transform.position - GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0.5f, 0.5f, targetPos.z));

            Vector3 destination = transform.position + delta;

            // Smoothly move the camera towards that target position
            transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
        }
        
            
        
    }
}
