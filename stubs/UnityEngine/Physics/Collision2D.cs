// Stand-in for UnityEngine.Collision2D (Unity engine): what OnCollision*2D receives about the other collider.
namespace UnityEngine {
	public class Collision2D {
		readonly Collider2D other;
		readonly ContactPoint2D[] points;

		internal Collision2D(Collider2D other, ContactPoint2D[] points) {
			this.other = other;
			this.points = points;
		}

		public Collider2D collider { get { return other; } }
		public GameObject gameObject { get { return other.gameObject; } }
		public Transform transform { get { return other.transform; } }
		public ContactPoint2D[] contacts { get { return points; } }
	}
}
