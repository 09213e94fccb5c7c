/*
 * Moves an assigned FMOD event instance's 3D position to this object's transform every frame while
 * the instance is set.
 */
using UnityEngine;
using System.Collections;

public class CustomAudioSource : MonoBehaviour {

	public FMOD.Studio.EventInstance eventInstance;
	public FMOD.Studio.ParameterInstance parameterInstance;

	void Start () {
	}

	void Update () {
		if(eventInstance != null) {
			FMOD.Studio.ATTRIBUTES_3D attributes = FMOD.Studio.UnityUtil.to3DAttributes(transform.position);
			eventInstance.set3DAttributes(attributes);
		}
	}

	/// <summary>
	/// Run as a coroutine: after five seconds it stops the event immediately and then releases it.
	/// </summary>
	public IEnumerator ReleaseDelay() {
		yield return new WaitForSeconds(5);
		eventInstance.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
		eventInstance.release();
	}

}
