// Stand-in for UnityEngine.AudioSource: keeps its clip, settings and play state; sound goes nowhere.
using UnityEngine.Audio;

namespace UnityEngine {
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public AudioMixerGroup outputAudioMixerGroup;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;
		private bool playing;

		public bool isPlaying {
			get { return playing; }
		}

		public void Play() {
			if (clip != null) {
				playing = true;
			}
		}

		public void Stop() {
			playing = false;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale) {
		}

		void OnEnable() {
			if (playOnAwake) {
				Play();
			}
		}
	}
}
