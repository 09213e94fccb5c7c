// Stand-in for UnityEngine.CircleCollider2D (Unity engine): a circle of radius around offset.
namespace UnityEngine {
	public class CircleCollider2D : Collider2D {
		[SerializeField] float m_Radius = 0.5f;

		public float radius { get { return m_Radius; } set { m_Radius = value; } }

		internal override void LocalShape(out Vector2 center, out Vector2 size, out float r) {
			center = offset;
			size = Vector2.zero;
			r = Mathf.Max(m_Radius, 0f);
		}
	}
}
