/*
 * Stops whatever clip is playing on this object's Animation component as soon as it starts.
 */
using UnityEngine;

public class StopAnimating : MonoBehaviour
{
	void Start()
	{
		GetComponent<Animation>().Stop();
	}
}
