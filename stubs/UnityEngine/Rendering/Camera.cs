// Stand-in for UnityEngine.Camera: an orthographic camera that maps between world, viewport and screen (Screen.width x Screen.height); renders nothing.
namespace UnityEngine {
	public class Camera : Behaviour {
		public float orthographicSize = 5f;
		public RenderTexture targetTexture;

		// The first enabled camera on an active GameObject tagged "MainCamera".
		public static Camera main {
			get {
				foreach (Camera c in FindObjectsOfType<Camera>()) {
					if (c.isActiveAndEnabled && c.gameObject.tag == "MainCamera") {
						return c;
					}
				}
				return null;
			}
		}

		float Aspect() {
			return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
		}

		/// <summary>
		/// This always maps as an orthographic camera. Unity's Camera applies its field of view
		/// when it is not orthographic.
		/// </summary>
		public Vector3 WorldToViewportPoint(Vector3 position) {
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = orthographicSize * 2f;
			float w = h * Aspect();
			return new Vector3(local.x / w + 0.5f, local.y / h + 0.5f, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position) {
			float h = orthographicSize * 2f;
			float w = h * Aspect();
			Vector3 local = new Vector3((position.x - 0.5f) * w, (position.y - 0.5f) * h, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
		}
	}
}
