// Stand-in for UnityEngine.BoxCollider2D (Unity engine): a box of size around offset, turned with the transform.
namespace UnityEngine {
	public class BoxCollider2D : Collider2D {
		[SerializeField] Vector2 m_Size = new Vector2(1f, 1f);

		public Vector2 size { get { return m_Size; } set { m_Size = value; } }

		internal override void LocalShape(out Vector2 center, out Vector2 s, out float radius) {
			center = offset;
			s = m_Size;
			radius = -1f;
		}
	}
}
