/*
 * Every 0.1 to 0.2 seconds, turns the "Waves" child on when the player is within 20 units and off
 * when farther. Start also moves this sprite and its "Black" child to the Default sorting layer at
 * order -100.
 */
using System;
using UnityEngine;
using System.Collections;

public class DisableAtDistance : MonoBehaviour
{
    Transform player;
    GameObject waves;
    GameObject black;
    bool playerIsClose = true;
    
    void Start()
    {
        // The coroutine is started before player and waves are assigned, but it only reads them
        // after its first wait, when Start has finished.
        StartCoroutine("DisableAtDistanceCoroutine");
        player = GameObject.Find("Player").transform;
        waves = transform.Find("Waves").gameObject;
        black = transform.Find("Black").gameObject;
        black.GetComponent<SpriteRenderer>().sortingLayerName = "Default";
        black.GetComponent<SpriteRenderer>().sortingOrder = -100;
        
        GetComponent<SpriteRenderer>().sortingLayerName = "Default";
        GetComponent<SpriteRenderer>().sortingOrder = -100;
    }

    void Update() {}
    
    IEnumerator DisableAtDistanceCoroutine()
    {
        float randomUpdateTimer = UnityEngine.Random.Range(0.1f, 0.2f);
        
        yield return new WaitForSeconds(randomUpdateTimer);
        
        float distance = Vector2.Distance(player.position, transform.position);
        
        //if the player is within a certain range
        if(distance < 20f && playerIsClose == false)
        {
            waves.SetActive(true);
            playerIsClose = true;
        }
        else if(distance > 20f && playerIsClose)
        {
            playerIsClose = false;
            waves.SetActive(false);
        }

        // Each pass starts a fresh copy of this coroutine, so polling repeats until the object is
        // disabled or destroyed.
        StartCoroutine("DisableAtDistanceCoroutine");
    }
    
}
