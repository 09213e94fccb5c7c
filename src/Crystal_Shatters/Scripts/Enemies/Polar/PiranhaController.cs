using UnityEngine;
using System.Collections.Generic;

public class PiranhaController : MonoBehaviour 
{

    public List<Transform> school = new List<Transform>();
    public bool swarmIsAttacking;

    // Use this for initialization
    void Start()
    {
        // Adds each direct child to the school. Entries already in the list are kept, so a fish
        // can appear twice.
        foreach (Transform fish in transform)
        {
            school.Add(fish);
        }
        foreach (Transform fish in school)
        {
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
