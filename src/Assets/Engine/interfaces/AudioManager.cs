/*
 * Keeps, for each GameObject, a table of CustomAudioSource components keyed by FMOD event path,
 * and lets callers play, stop and set parameters on them by short clip name. Generate must run
 * first for an object: it adds one component per clip name, stores the event fetched from
 * FMOD_StudioSystem, and merges the new entries with any earlier ones for that object. Play, Stop
 * and SetParamVal add the "event:/" prefix and look the entry up; for an object that was never
 * generated they do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager
{

	/// <summary>
	/// Outer key is the owning GameObject, inner key the full "event:/" path; Generate and the
	/// lookups build that key the same way, so callers pass only the bare name.
	/// </summary>
	static Dictionary<GameObject, Dictionary<string, CustomAudioSource>> dict = new Dictionary<GameObject, Dictionary<string, CustomAudioSource>>();

	public static void Generate (GameObject gameObject, string[] clipNames, bool shouldSync = true) {
		CustomAudioSource source;
		Dictionary<string, CustomAudioSource> tempDict = new Dictionary<string, CustomAudioSource>();
		for(int i = 0; i < clipNames.Length; i++) {
			if(dict.ContainsKey(gameObject) && dict[gameObject].ContainsKey("event:/" + clipNames[i])) {
				Debug.LogError("This GameObject already has the sound " + clipNames[i] + " attached to it.");
				continue;
			}
			source = gameObject.AddComponent<CustomAudioSource>();

			source.eventInstance = FMOD_StudioSystem.instance.GetEvent("event:/" + clipNames[i]);

			if(source.eventInstance == null && shouldSync) {
				Debug.LogError("ERROR: Cannot load an audio clip: " + clipNames[i]);
			}
			tempDict.Add("event:/" + clipNames[i], source);
		}
		// Older entries are kept only where the new batch lacks the key, so a name already
		// present, skipped above, keeps its original source.
		if(dict.ContainsKey(gameObject)) {
			foreach(KeyValuePair<string, CustomAudioSource> data in dict[gameObject]) {
				if(tempDict.ContainsKey(data.Key)) {
					continue;
				}
				tempDict.Add(data.Key, data.Value);
			}
		}
		// Remove then Add swaps in the merged table; Remove does nothing when the object had no
		// entry yet.
		dict.Remove(gameObject);
		dict.Add(gameObject, tempDict);
	}

	public static void Play (GameObject gameObject, string name) {
		name = "event:/" + name;
		if(dict.ContainsKey(gameObject)) {
			// The name must have been generated for this object. A fresh event instance replaces
			// the stored one on each play, then is started and released so FMOD frees it once
			// playback ends.
			dict[gameObject][name].eventInstance = FMOD_StudioSystem.instance.GetEvent(name);
			dict[gameObject][name].eventInstance.start();
			dict[gameObject][name].eventInstance.release();
		}
	}

	public static void Stop(GameObject gameObject, string name) {
		name = "event:/" + name;
		if(dict.ContainsKey(gameObject)) {
			dict[gameObject][name].eventInstance.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
			dict[gameObject][name].eventInstance.release();
		}
	}

	public static void SetParamVal(GameObject gameObject, string name, string param, float val) {
		name = "event:/" + name;
		if(dict.ContainsKey(gameObject)) {
			// The parameter handle is looked up only the first time for this entry; later calls
			// reuse it before setting the value.
			if(dict[gameObject][name].parameterInstance == null) {
				dict[gameObject][name].eventInstance.getParameter(param, out dict[gameObject][name].parameterInstance);
			}
			dict[gameObject][name].parameterInstance.setValue(val);
			dict[gameObject][name].eventInstance.getParameter(param, out dict[gameObject][name].parameterInstance);
		}
	}

}
