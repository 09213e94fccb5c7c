// Stand-in for UnityEngine Animator, AnimatorStateInfo and Animation: parameters, speed and the current state with its time (1 s per state length); no clips play.
using System.Collections.Generic;

namespace UnityEngine {
	public class Animator : Behaviour {
		const string LayerPrefix = "Base Layer.";
		static readonly Dictionary<int, string> knownNames = new Dictionary<int, string>();

		[SerializeField] private float m_Speed = 1f;
		[SerializeField] private string m_State = "";
		private float stateTime;
		private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		// Stand-in only: the animator controller's transitions that the scene sets; a bool parameter turning true enters that state.
		public Dictionary<string, string> transitions = new Dictionary<string, string>();

		public float speed {
			get { return m_Speed; }
			set { m_Speed = value; }
		}

		// 32-bit FNV-1a of the name.
		public static int StringToHash(string name) {
			uint hash = 2166136261;
			foreach (char c in name) {
				hash = (hash ^ c) * 16777619;
			}
			int h = (int)hash;
			knownNames[h] = name;
			return h;
		}

		public bool GetBool(string name) {
			bool value;
			bools.TryGetValue(name, out value);
			return value;
		}

		public void SetBool(string name, bool value) {
			bools[name] = value;
			string state;
			if (value && transitions.TryGetValue(name, out state)) {
				Play(state);
			}
		}

		// Enters the state (by name, with or without the layer prefix); a state that is already playing goes on.
		public void Play(string stateName) {
			if (stateName.StartsWith(LayerPrefix)) {
				stateName = stateName.Substring(LayerPrefix.Length);
			}
			if (stateName != m_State) {
				m_State = stateName;
				stateTime = 0f;
			}
		}

		// By hash; 0 restarts the current state.
		public void Play(int stateNameHash) {
			string name;
			if (stateNameHash == 0) {
				stateTime = 0f;
			} else if (knownNames.TryGetValue(stateNameHash, out name)) {
				Play(name);
			}
		}

		public void CrossFade(string stateName, float transitionDuration) {
			Play(stateName);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			return new AnimatorStateInfo(m_State, stateTime);
		}

		void Update() {
			stateTime += Time.deltaTime * m_Speed;
		}
	}

	public struct AnimatorStateInfo {
		readonly string name;
		readonly float time;

		public AnimatorStateInfo(string name, float time) {
			this.name = name;
			this.time = time;
		}

		public bool IsName(string name) {
			return name == this.name || name == "Base Layer." + this.name;
		}

		public int fullPathHash {
			get { return Animator.StringToHash("Base Layer." + name); }
		}

		public int nameHash {
			get { return fullPathHash; }
		}

		// Seconds in the state over a state length of 1 s.
		public float normalizedTime {
			get { return time; }
		}
	}

	public class Animation : Behaviour {
		private bool playing = true;

		public bool isPlaying {
			get { return playing; }
		}

		public void Stop() {
			playing = false;
		}
	}
}
