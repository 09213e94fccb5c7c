// Stand-in for FMOD_StudioSystem (FMOD Studio legacy Unity integration): made on first use; GetEvent gives a new event instance for the path.
using System.Collections.Generic;
using UnityEngine;
using FMOD.Studio;

public class FMOD_StudioSystem : MonoBehaviour {
	static FMOD_StudioSystem sInstance;
	// not FMOD API: every instance GetEvent has made, oldest first
	public readonly List<EventInstance> events = new List<EventInstance>();

	public static FMOD_StudioSystem instance {
		get {
			if (sInstance == null) {
				GameObject go = new GameObject("FMOD_StudioSystem");
				sInstance = go.AddComponent<FMOD_StudioSystem>();
				DontDestroyOnLoad(go);
			}
			return sInstance;
		}
	}

	public EventInstance GetEvent(string path) {
		EventInstance eventInstance = new EventInstance(path);
		events.Add(eventInstance);
		return eventInstance;
	}
}
