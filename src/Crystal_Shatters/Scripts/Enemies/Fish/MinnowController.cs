/*
 * Start gathers every direct child transform into the public `school` list, in hierarchy order.
 */
using UnityEngine;
using System.Collections.Generic;

public class MinnowController : MonoBehaviour {

	public List<Transform> school = new List<Transform>();
	public bool swarmIsFleeing;
	private bool hasFled = false;

	// Use this for initialization
	void Start () 
	{
		foreach(Transform fish in transform)
		{
			school.Add(fish);
		}
		foreach(Transform fish in school)
		{
		}
	}
}
