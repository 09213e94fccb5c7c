// Stand-in for UnityEngine.Collider2D (Unity engine): base of the 2D colliders; Physics2D overlaps their world shapes.
namespace UnityEngine {
	public class Collider2D : Behaviour {
		[SerializeField] bool m_IsTrigger;
		[SerializeField] Vector2 m_Offset;

		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
		public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }

		internal Rigidbody2D attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody2D>(); } }

		// Local centre and either a box size or a circle radius (radius < 0 means box).
		internal virtual void LocalShape(out Vector2 center, out Vector2 size, out float radius) {
			center = offset;
			size = Vector2.zero;
			radius = -1f;
		}

		internal Physics2D.Shape GetShape() {
			Vector2 center, size;
			float radius;
			LocalShape(out center, out size, out radius);
			Transform t = transform;
			Vector3 s = t.lossyScale;
			Quaternion q = t.rotation;
			Physics2D.Shape shape = new Physics2D.Shape();
			shape.c = t.position + q * Vector3.Scale(center, s);
			shape.r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
			if (radius < 0f) {
				shape.u = q * new Vector3(size.x * s.x * 0.5f, 0f, 0f);
				shape.v = q * new Vector3(0f, size.y * s.y * 0.5f, 0f);
			}
			return shape;
		}
	}
}
