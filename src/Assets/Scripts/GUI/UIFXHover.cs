/*
 * Moves a UI element back and forth between its start position and a point dist away, along its up
 * or right axis. Each leg lasts time seconds. A random delay of up to delayMaxTime runs before the
 * first leg, and before every leg when delayOnStop is set.
 */
using UnityEngine;

public class UIFXHover : MonoBehaviour {
	public float dist;
	public float time;
	public bool delayOnStop;
	public bool upAndDown = true;
	public float delayMaxTime = 0.5f;
	float delayTime;
	float delayTimer;

	float curTime;

	RectTransform rectTransform;
	Vector3 startPos, endPos;

	void Start () {
		rectTransform = GetComponent<RectTransform>();
		startPos = rectTransform.localPosition;
		Vector3 dir;
		if(upAndDown) {
			dir = transform.up;
		} else {
			dir = transform.right;
		}
		endPos = rectTransform.localPosition + dir * dist;
		delayTime = Random.Range(0, delayMaxTime);
		delayTimer = 0;
	}

	public void Init() {
		Start();
	}

	void Update () {
		if(delayTimer < delayTime) {
			delayTimer += Time.deltaTime * 1;
		} else {
			curTime += Time.deltaTime * 1;
	    	if(curTime <= time) { // If time has not ended
	    		float perc = curTime / time; // Fraction of time passed
                // Smootherstep ease, so each leg starts and ends at rest. At perc 0.25 the element
                // is about 10% of the way there.
                perc = perc * perc * perc * (perc * (6f * perc - 15f) + 10f); // Apply ease function
	    		rectTransform.localPosition = Vector3.Lerp(startPos, endPos, perc);
	    	} else {
	    		// Swapping the ends makes the next leg go back the other way.
	    		Vector3 temp = startPos;
				startPos = endPos;
				endPos = temp;
				curTime = 0;
				if(delayOnStop) {
					delayTimer = 0;
					delayTime = Random.Range(0, delayMaxTime);
				}
	    	}
		}
	}
}
