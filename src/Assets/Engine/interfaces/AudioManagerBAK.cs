/*
 * Registers Unity AudioSources by clip name alone, so one name maps to a single source across all
 * objects. Generate loads each clip from Resources/Audio, adds a non-auto-playing, zero-volume
 * AudioSource to the given object and routes it to a mixer group chosen by the name prefix. Play
 * and Stop look the source up by name and log an error when it is absent.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Audio;

public class AudioManagerBAK {

	static AudioMixer mixer;
	static Dictionary<string, AudioSource> dict = new Dictionary<string, AudioSource>();

	/// <summary>
	/// When the static field is still null this loads the mixer from Resources on each access
	/// without storing it; Generate fills the field itself.
	/// </summary>
	public static AudioMixer audioMixer {
		get {
			if(mixer == null) {
				return (AudioMixer)Resources.Load("Audio/AudioMixer");
			}
			return mixer;
		}
	}

	public static void Generate(GameObject gameObject, string[] clipNames) {
		AudioSource source;
		string mixer = string.Empty;
		if(AudioManagerBAK.mixer == null) {
			AudioManagerBAK.mixer = (AudioMixer)Resources.Load("Audio/AudioMixer");
		}
		int clipCount = clipNames.Length;
		for(int i = 0; i < clipCount; i++) {
			// A later Generate with the same name replaces the earlier entry, while the earlier
			// AudioSource component stays on its object.
			if(dict.ContainsKey(clipNames[i])) {
				dict.Remove(clipNames[i]);
			}
			source = gameObject.AddComponent<AudioSource>();

			source.clip = (AudioClip) Resources.Load("Audio/" + clipNames[i]);
			if(source.clip == null) {
				Debug.LogError("ERROR: Cannot load an audio clip: " + clipNames[i]);
			}
			source.playOnAwake = false;

			// The prefix picks the group: "sfx_hit" goes to SoundEffects, "song_intro" to Music;
			// any other prefix logs an error and keeps whatever group name the previous clip set.
			if(clipNames[i].Substring(0, 3) == "sfx") {
				mixer = "SoundEffects";
			}
			else if(clipNames[i].Substring(0, 4) == "song") {
				mixer = "Music";
			}
			else {
				Debug.LogError("ERROR: Invalid mixer group prefix: " + clipNames[i].Substring(0, clipNames[i].IndexOf("_")));
			}

			source.outputAudioMixerGroup = audioMixer.FindMatchingGroups(mixer)[0];
			dict.Add(clipNames[i], source);
			// Volume starts at 0, so the source stays silent until some caller raises it.
			source.volume = 0f;
		}
	}

	public static void Play(string name, bool loop = false) {
		if(dict.ContainsKey(name)) {
			dict[name].loop = loop;
			dict[name].Play();
		}
		else {
			Debug.LogError("ERROR: Audio dictionary does not contain an audio clip: " + name);
		}
	}

	public static void Stop(string name) {
		if(dict.ContainsKey(name)) {
			if(dict[name].isPlaying) {
				dict[name].Stop();
			}
		}
		else {
			Debug.LogError("ERROR: Audio dictionary does not contain an audio clip: " + name);
		}
	}

}
