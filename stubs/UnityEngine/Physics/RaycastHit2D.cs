// Stand-in for UnityEngine.RaycastHit2D (Unity engine): result of a Physics2D query; true when it hit a collider.
namespace UnityEngine {
	public struct RaycastHit2D {
		internal Collider2D hitCollider;
		internal Vector2 hitPoint;
		internal float hitDistance;

		public Collider2D collider { get { return hitCollider; } }
		public Vector2 point { get { return hitPoint; } }
		public float distance { get { return hitDistance; } }
		public Transform transform { get { return hitCollider != null ? hitCollider.transform : null; } }

		public static implicit operator bool(RaycastHit2D hit) { return hit.hitCollider != null; }
	}
}
