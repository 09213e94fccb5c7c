// Stand-in for UnityEngine.Audio AudioMixer and AudioMixerGroup (Unity audio): keeps exposed parameters and named groups; mixes nothing.
using System.Collections.Generic;

namespace UnityEngine.Audio {
	public class AudioMixer : Object {
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
		readonly Dictionary<string, AudioMixerGroup> groups = new Dictionary<string, AudioMixerGroup>();

		public bool SetFloat(string name, float value) {
			parameters[name] = value;
			return true;
		}

		// The group whose path matches: one group of that name, the same one each time.
		public AudioMixerGroup[] FindMatchingGroups(string subPath) {
			AudioMixerGroup group;
			if (!groups.TryGetValue(subPath, out group)) {
				group = new AudioMixerGroup();
				group.name = subPath;
				group.audioMixer = this;
				groups[subPath] = group;
			}
			return new AudioMixerGroup[] { group };
		}
	}

	public class AudioMixerGroup : Object {
		public AudioMixer audioMixer;
	}
}
