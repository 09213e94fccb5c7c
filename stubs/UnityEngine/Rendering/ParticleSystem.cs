// Stand-in for UnityEngine ParticleSystem and the legacy ParticleEmitter: keep their settings and play state; no particles are made or drawn.
namespace UnityEngine {
	public class ParticleSystem : Component {
		public Color startColor = Color.white;
		public float startSize = 1f;
		public float startRotation;
		public bool enableEmission = true;
		public bool loop = true;
		private bool playing = true;	// plays on awake, Unity's default
		private float time;

		public bool isPlaying {
			get { return playing; }
		}

		public void Play() {
			playing = true;
		}

		public void Clear() {
		}

		// Runs the system t seconds forward (from 0 if restart), then pauses it, as Unity does; withChildren covers the child systems too.
		public void Simulate(float t, bool withChildren, bool restart) {
			foreach (ParticleSystem ps in withChildren ? GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[] { this }) {
				ps.time = restart ? t : ps.time + t;
				ps.playing = false;
			}
		}
	}

	public class ParticleEmitter : Component {
		public bool emit = true;
	}
}
