// Stand-in for UnityEngine.RectTransformUtility (Unity engine): world point to screen pixels through a camera.
namespace UnityEngine {
	public static class RectTransformUtility {
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) {
			if (cam == null) return worldPoint;
			Vector3 v = cam.WorldToViewportPoint(worldPoint);
			return new Vector2(v.x * Screen.width, v.y * Screen.height);
		}
	}
}
