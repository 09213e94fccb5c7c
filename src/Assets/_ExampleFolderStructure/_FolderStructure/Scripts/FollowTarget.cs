using UnityEngine;

//Moves this object towards targetPosition while adjustPosition is on (the rope launcher follows the harpoon's rope back in)
public class FollowTarget : MonoBehaviour {
	[HideInInspector]
	public Vector3 targetPosition;
	public bool adjustPosition;
	public float followSpeed = 25f;

	void Start () {
		targetPosition = transform.position;
	}

	void Update () {
		if (adjustPosition) {
			transform.position = Vector3.MoveTowards(transform.position, targetPosition, followSpeed * Time.deltaTime);
		} else {
			//at rest the target stays on this object
			targetPosition = transform.position;
		}
	}
}
