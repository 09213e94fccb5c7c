/*
 * Each frame, moves a background object by the player's velocity times parallaxSpeed, or holds it
 * at its start position when isStatic is set.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class BackgroundParallax : MonoBehaviour
{
    public float parallaxSpeed;
    public bool isStatic = false;

    private Vector3 originalPos;
    private Rigidbody2D playerRigidbody;
    
    void Start() 
    {
        playerRigidbody = GameObject.Find("Player").GetComponent<Rigidbody2D>();
        originalPos = transform.position;
    }

    void Update() 
    {
        if(isStatic)
        {
            transform.position = originalPos;
        }
        else
        {
            // Translate uses the object's local axes by default, so rotating this object turns the
            // drift; a negative parallaxSpeed moves it against the player.
            transform.Translate(playerRigidbody.velocity * parallaxSpeed * Time.deltaTime);
        }
    }
}
