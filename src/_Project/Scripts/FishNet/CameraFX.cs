/*
 * Plays camera shake and slow motion. Shake and Slomo put their arguments in a dictionary and
 * start a coroutine by name. After waiting waitTime, that coroutine writes fields, and Update
 * reads those fields each frame to move the camera and set Time.timeScale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraFX : MonoBehaviour {
	float shakeDur = 0;
	float shakeAmt = 0;
	public float shakeDuration = 0.8f;
	public float shakeAmount = 0.2f;
	public float shakeDecreaseFactor = 1.0f;
	float shakeDecrease = 0f;
	
	float slomoDur = 0;
	float slomoCnt = 0;
	public float slomoDuration = 5f;
	public float slomoMinLimit = 0.5f;
	float slomoMinLim = 0.5f;
	
	bool isSlowing = false;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (shakeDur > 0)
		{
			// The random offset is scaled by shakeAmt times the remaining shakeDur, so the shake
			// fades as shakeDur counts down.
			transform.localPosition += Random.insideUnitSphere * shakeAmt * shakeDur;
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -10f);
			shakeDur -= Time.deltaTime * shakeDecreaseFactor;
		}
		// Slow-down phase: the time scale is the square of the remaining fraction,
		// (slomoDur/slomoCnt)², floored at slomoMinLim. For example, with 1 of 2 seconds left the
		// square is 0.25, which the default floor raises to 0.5.
		if(slomoDur > 0 && isSlowing)
		{
			float shouldbeslow = (slomoDur*slomoDur)/(slomoCnt*slomoCnt);
			if(shouldbeslow < slomoMinLim){
				shouldbeslow = slomoMinLim;
			}
			Time.timeScale = shouldbeslow;
			// deltaTime is already scaled, so dividing by the time scale counts each phase in
			// unscaled seconds.
			slomoDur -= (Time.deltaTime / shouldbeslow);
			if(slomoDur <= 0)
			{
				isSlowing = false;
				slomoDur = 0;
			}
		}
		else if(slomoDur < slomoCnt && isSlowing == false)
		{
			float shouldbeslow = Mathf.Max((slomoDur*slomoDur)/(slomoCnt*slomoCnt), slomoMinLim);
			Time.timeScale = shouldbeslow;
			slomoDur += (Time.deltaTime / shouldbeslow);
			if(slomoDur >= slomoCnt){
				Time.timeScale = 1f;
				slomoDur = 0;
				// Setting slomoCnt to -1 with slomoDur at 0 makes both branches false, so the
				// effect stops until Slomo is called again.
				slomoCnt = -1;
			}
		}
	}
	
	public void Shake(float duration = 0, float intensity = 0, float waitTime = 0)
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict["duration"] = duration;
		dict["intensity"] = intensity;
		dict["waitTime"] = waitTime;
		StartCoroutine("ShakeCamera", dict);
	}
	
	IEnumerator ShakeCamera(Dictionary<string, object> dict)
	{
		float duration = (float)dict["duration"];
		float intensity = (float)dict["intensity"];
		float waitTime = (float)dict["waitTime"];
		
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(waitTime));
		
		//make sure duration and intensity are not 0
		if(duration <= 0)
			duration = shakeDuration;
		if(intensity <= 0)
			intensity = shakeAmount;
		
		// With the defaults, intensity 0.2 over shakeDuration 0.8 gives shakeAmt 0.25. At the
		// start the offset scale is 0.25 × 0.8 = 0.2, and it falls linearly from there.
		shakeAmt = (1.0f/shakeDuration)*intensity;
		shakeDur = duration;
		shakeDecrease = (duration * shakeDecreaseFactor) / shakeDuration;
	}

	public void Slomo(float duration = 0, float minLimit = 0, float waitTime = 0)
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict["duration"] = duration;
		dict["minLimit"] = minLimit;
		dict["waitTime"] = waitTime;
		StartCoroutine("SlomoCamera", dict);
	}
	
	IEnumerator SlomoCamera(Dictionary<string, object> dict)
	{
		float duration = (float)dict["duration"];
		float minLimit = (float)dict["minLimit"];
		float waitTime = (float)dict["waitTime"];
		
    	yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(waitTime));

		//make sure duration, minLimit are not 0
		if(duration <= 0)
			duration = slomoDuration;
		if(minLimit <= 0)
			minLimit = slomoMinLimit;

		// The requested duration is split evenly between slowing down and speeding back up.
		duration = duration * 0.5f;

		slomoDur = duration;
		slomoCnt = slomoDur;
		slomoMinLim = minLimit;
		isSlowing = true;
	}
}
