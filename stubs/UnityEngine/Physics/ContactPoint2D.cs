// Stand-in for UnityEngine.ContactPoint2D (Unity engine): a world point where two colliders touch.
namespace UnityEngine {
	public struct ContactPoint2D {
		readonly Vector2 p;

		internal ContactPoint2D(Vector2 point) { p = point; }

		public Vector2 point { get { return p; } }
	}
}
