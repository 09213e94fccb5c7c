// Stand-in for UnityEngine.PolygonCollider2D (Unity engine): overlaps as the box around its points (1x1 without points).
namespace UnityEngine {
	public class PolygonCollider2D : Collider2D {
		public Vector2[] points = new Vector2[0];

		internal override void LocalShape(out Vector2 center, out Vector2 size, out float radius) {
			radius = -1f;
			if (points == null || points.Length == 0) {
				center = offset;
				size = Vector2.one;
				return;
			}
			Vector2 min = points[0], max = points[0];
			foreach (Vector2 p in points) {
				min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
				max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
			}
			center = offset + (min + max) * 0.5f;
			size = max - min;
		}
	}
}
