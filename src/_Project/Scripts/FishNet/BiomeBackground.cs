using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scatters numObj copies of backgroundObj around the player and moves any that drift out of range
/// to a new spot.
/// </summary>
public class BiomeBackground : MonoBehaviour
{
    Transform target;
    
    [SerializeField]
    GameObject backgroundObj;
    [SerializeField]
    int numObj;
    [SerializeField]
    float minRadius;
    public float fieldRadius;
    public float maxDistance;
    
    Vector3 objPos;
    float objScale;
    [SerializeField]
    float objMinScale;
    [SerializeField]
    float objMaxScale;
    List<GameObject> objects = new List<GameObject>();
    GameObject newObj;
    
    public float parallaxSpeedModifier = 2f;
    float parallaxSpeed;
    
    Vector2 objResetVec;

    void Start()
    {
        target = MultiTags.FindWithMultiTag("Player").transform;
        
        // Each object gets a radius between minRadius and fieldRadius and a random angle. With
        // minRadius 5 and fieldRadius 30, objects lie 5..30 units from the player.
        for (int i = 0; i < numObj; i++)
        {
            //get random position in range
            objResetVec = Vector2.right * UnityEngine.Random.Range(minRadius, fieldRadius);
            objResetVec = Mathg.RotateVector(objResetVec, UnityEngine.Random.value * 2 * Mathf.PI);

            //need to offset with current player position in order to work
            objPos = target.position + (Vector3)objResetVec;
            
            //spawn object
            newObj = (GameObject)Instantiate(backgroundObj, objPos, Quaternion.identity);
            
            //set random size
            objScale = UnityEngine.Random.Range(objMinScale, objMaxScale);
            // Scale is uniform on all axes, picked from objMinScale..objMaxScale.
            newObj.transform.localScale = new Vector3 (objScale,objScale,objScale);
            
            //rotate randomly
            newObj.transform.eulerAngles = new Vector3(0,0,UnityEngine.Random.value * 360f);
            
            //set object to child
            newObj.transform.parent = transform;
            
            //add to the list
            objects.Add(newObj);
        }
    }

    void Update()
    {
        // Keep maxDistance above fieldRadius. Otherwise a moved object can still be out of range
        // and jump again the next frame.
        foreach (GameObject obj in objects) {
            // If the object is too far away move it to the opposite side
            if ( Vector3.Distance(obj.transform.position, target.position) > maxDistance) {
                // A moved object always lands at exactly fieldRadius, on the outer edge, at a
                // random angle.
                objResetVec = Vector2.right * fieldRadius;
                objResetVec = Mathg.RotateVector(objResetVec, UnityEngine.Random.value * 2 * Mathf.PI);

                obj.transform.localPosition = target.position + (Vector3)objResetVec;
            }
        }
    }
}
