// Stand-in for the FMOD Studio API (FMOD, FMOD.Studio; legacy Unity integration): event instances record what is done to them and play nothing.
using System.Collections.Generic;
using UnityEngine;

namespace FMOD {
	/// <summary>
	/// Only OK exists, so every call in this stub reports success; FMOD's RESULT also holds error
	/// codes.
	/// </summary>
	public enum RESULT {
		OK
	}
}

namespace FMOD.Studio {
	public enum STOP_MODE {
		ALLOWFADEOUT,
		IMMEDIATE
	}

	public struct ATTRIBUTES_3D {
		public Vector3 position;
		public Vector3 velocity;
		public Vector3 forward;
		public Vector3 up;
	}

	public static class UnityUtil {
		public static ATTRIBUTES_3D to3DAttributes(this Vector3 pos) {
			ATTRIBUTES_3D attributes = new ATTRIBUTES_3D();
			attributes.position = pos;
			attributes.forward = Vector3.forward;
			attributes.up = Vector3.up;
			return attributes;
		}
	}

	public class ParameterInstance {
		public readonly string name;
		float value;

		public ParameterInstance(string name) {
			this.name = name;
		}

		public RESULT setValue(float value) {
			this.value = value;
			return RESULT.OK;
		}

		public RESULT getValue(out float value) {
			value = this.value;
			return RESULT.OK;
		}
	}

	public class EventInstance {
		public readonly string path;
		public bool started;
		public bool stopped;
		public STOP_MODE stopMode;
		public bool released;
		public ATTRIBUTES_3D attributes;
		public readonly Dictionary<string, ParameterInstance> parameters = new Dictionary<string, ParameterInstance>();

		public EventInstance(string path) {
			this.path = path;
		}

		public RESULT start() {
			started = true;
			stopped = false;
			return RESULT.OK;
		}

		public RESULT stop(STOP_MODE mode) {
			stopped = true;
			stopMode = mode;
			return RESULT.OK;
		}

		public RESULT release() {
			released = true;
			return RESULT.OK;
		}

		public RESULT set3DAttributes(ATTRIBUTES_3D attributes) {
			this.attributes = attributes;
			return RESULT.OK;
		}

		/// <summary>
		/// Any name gets a parameter made on the spot here; FMOD returns an error for a parameter
		/// the event does not have.
		/// </summary>
		public RESULT getParameter(string name, out ParameterInstance instance) {
			if (!parameters.TryGetValue(name, out instance)) {
				instance = new ParameterInstance(name);
				parameters.Add(name, instance);
			}
			return RESULT.OK;
		}
	}
}
