// Stand-in for UnityEngine.Physics2D (Unity engine): moves rigidbodies, finds touching colliders, sends the trigger/collision messages, answers Raycast.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public static class Physics2D {
		public const int DefaultRaycastLayers = ~(1 << 2);
		/// <summary>
		/// Gravity starts at zero in this stub, unlike Unity, whose default Physics2D.gravity is
		/// (0, -9.81).
		/// </summary>
		public static Vector2 gravity = Vector2.zero;

		static readonly int[] layerIgnores = new int[32];
		static readonly HashSet<Pair> ignoredPairs = new HashSet<Pair>();
		static Dictionary<Pair, bool> touching = new Dictionary<Pair, bool>();

		internal static void Reset() {
			System.Array.Clear(layerIgnores, 0, layerIgnores.Length);
			ignoredPairs.Clear();
			touching.Clear();
		}

		// A world shape: a circle (r >= 0) or a box from centre c with half-side vectors u and v.
		internal struct Shape {
			public Vector2 c, u, v;
			public float r;

			public Vector2 Closest(Vector2 p) {
				Vector2 d = p - c;
				if (r >= 0f) {
					float m = d.magnitude;
					return m <= r ? p : c + d / m * r;
				}
				return c + u * Unit(d, u) + v * Unit(d, v);
			}

			static float Unit(Vector2 d, Vector2 axis) {
				float aa = axis.sqrMagnitude;
				return aa > 0f ? Mathf.Clamp(Vector2.Dot(d, axis) / aa, -1f, 1f) : 0f;
			}

			public bool Contains(Vector2 p) { return (Closest(p) - p).sqrMagnitude <= 1e-10f; }

			public float InertiaPerMass() { return r >= 0f ? 0.5f * r * r : (u.sqrMagnitude + v.sqrMagnitude) / 3f; }

			float Extent(Vector2 n) { return r >= 0f ? r * n.magnitude : Mathf.Abs(Vector2.Dot(u, n)) + Mathf.Abs(Vector2.Dot(v, n)); }

			public bool Overlaps(Shape o) {
				if (r >= 0f && o.r >= 0f) return (c - o.c).sqrMagnitude < (r + o.r) * (r + o.r);
				if (r >= 0f) return (o.Closest(c) - c).sqrMagnitude < r * r;
				if (o.r >= 0f) return (Closest(o.c) - o.c).sqrMagnitude < o.r * o.r;
				Vector2 d = o.c - c;
				foreach (Vector2 a in new Vector2[] { u, v, o.u, o.v }) {
					Vector2 n = new Vector2(-a.y, a.x);
					if (n.sqrMagnitude > 0f && Mathf.Abs(Vector2.Dot(d, n)) >= Extent(n) + o.Extent(n)) return false;
				}
				return true;
			}

			// Distance along the unit direction d to the shape (0 when o is inside), or -1 if the ray misses within max.
			public float Cast(Vector2 o, Vector2 d, float max) {
				if (Contains(o)) return 0f;
				if (d.sqrMagnitude == 0f) return -1f;
				if (r >= 0f) {
					Vector2 f = o - c;
					float b = Vector2.Dot(f, d), disc = b * b - (f.sqrMagnitude - r * r);
					if (disc < 0f) return -1f;
					float t = -b - Mathf.Sqrt(disc);
					return t >= 0f && t <= max ? t : -1f;
				}
				float tmin = 0f, tmax = max;
				foreach (Vector2 a in new Vector2[] { u, v }) {
					float aa = a.sqrMagnitude;
					if (aa == 0f) return -1f;
					float lo = Vector2.Dot(o - c, a) / aa, ld = Vector2.Dot(d, a) / aa;
					if (Mathf.Abs(ld) < 1e-12f) {
						if (Mathf.Abs(lo) > 1f) return -1f;
						continue;
					}
					float t1 = (-1f - lo) / ld, t2 = (1f - lo) / ld;
					tmin = Mathf.Max(tmin, Mathf.Min(t1, t2));
					tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
					if (tmin > tmax) return -1f;
				}
				return tmin;
			}
		}

		internal struct Pair : System.IEquatable<Pair> {
			public readonly Collider2D a, b;

			public Pair(Collider2D x, Collider2D y) {
				bool swap = x.GetInstanceID() > y.GetInstanceID();
				a = swap ? y : x;
				b = swap ? x : y;
			}

			public bool Equals(Pair o) { return ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b); }
			public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a) * 31 + RuntimeHelpers.GetHashCode(b); }
		}

		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true) {
			if (ignore) ignoredPairs.Add(new Pair(collider1, collider2));
			else ignoredPairs.Remove(new Pair(collider1, collider2));
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) {
			if (ignore) {
				layerIgnores[layer1] |= 1 << layer2;
				layerIgnores[layer2] |= 1 << layer1;
			} else {
				layerIgnores[layer1] &= ~(1 << layer2);
				layerIgnores[layer2] &= ~(1 << layer1);
			}
		}

		// The first collider (in layerMask, triggers too) that the ray from origin meets within distance; a collider holding origin is hit at 0.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			RaycastHit2D hit = new RaycastHit2D();
			Vector2 d = direction.normalized;
			// Triggers and a collider that holds the origin are always hit here; Unity hits them
			// only while Physics2D.queriesHitTriggers and Physics2D.queriesStartInColliders are
			// true, which are their defaults.
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>()) {
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t = c.GetShape().Cast(origin, d, distance);
				if (t < 0f || (hit.hitCollider != null && t >= hit.hitDistance)) continue;
				hit.hitCollider = c;
				hit.hitDistance = t;
				hit.hitPoint = origin + d * t;
			}
			return hit;
		}

		// One fixed step: integrate the bodies, then report the pairs that start, keep or stop touching.
		internal static void Step(float dt) {
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>()) body.Integrate(dt);
			ignoredPairs.RemoveWhere(p => p.a == null || p.b == null);

			List<Collider2D> cols = new List<Collider2D>();
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>()) {
				if (c.enabled) cols.Add(c);
			}
			Shape[] shapes = new Shape[cols.Count];
			Rigidbody2D[] bodies = new Rigidbody2D[cols.Count];
			for (int i = 0; i < cols.Count; i++) {
				shapes[i] = cols[i].GetShape();
				bodies[i] = cols[i].attachedRigidbody;
			}

			Dictionary<Pair, bool> now = new Dictionary<Pair, bool>();
			for (int i = 0; i < cols.Count; i++) {
				for (int j = i + 1; j < cols.Count; j++) {
					Rigidbody2D ba = bodies[i], bb = bodies[j];
					if (ba == null && bb == null || ba == bb) continue;
					bool trigger = cols[i].isTrigger || cols[j].isTrigger;
					if (!trigger && (ba == null || ba.isKinematic) && (bb == null || bb.isKinematic)) continue;
					if ((layerIgnores[cols[i].gameObject.layer] & (1 << cols[j].gameObject.layer)) != 0) continue;
					Pair pair = new Pair(cols[i], cols[j]);
					if (ignoredPairs.Contains(pair) || !shapes[i].Overlaps(shapes[j])) continue;
					now[pair] = trigger;
				}
			}

			Dictionary<Pair, bool> before = touching;
			touching = now;
			foreach (KeyValuePair<Pair, bool> p in now) Report(p.Key, p.Value, before.ContainsKey(p.Key) ? "Stay" : "Enter");
			foreach (KeyValuePair<Pair, bool> p in before) {
				if (!now.ContainsKey(p.Key) && p.Key.a != null && p.Key.b != null) Report(p.Key, p.Value, "Exit");
			}
		}

		static void Report(Pair pair, bool trigger, string phase) {
			if (pair.a == null || pair.b == null) return;
			string message = "On" + (trigger ? "Trigger" : "Collision") + phase + "2D";
			ContactPoint2D[] contacts = new ContactPoint2D[0];
			if (!trigger && phase != "Exit") {
				Shape sa = pair.a.GetShape(), sb = pair.b.GetShape();
				// This stub gives each collision exactly one contact point, midway between each
				// shape's closest point to the other's centre; Unity's solver can report several
				// contact points per collision.
				contacts = new ContactPoint2D[] { new ContactPoint2D((sa.Closest(sb.c) + sb.Closest(sa.c)) * 0.5f) };
			}
			Send(pair.a, pair.b, message, trigger ? (object)pair.b : new Collision2D(pair.b, contacts));
			Send(pair.b, pair.a, message, trigger ? (object)pair.a : new Collision2D(pair.a, contacts));
		}

		// To the collider's own GameObject and to its rigidbody's GameObject when that is another (parent) object.
		static void Send(Collider2D self, Collider2D other, string message, object arg) {
			if (self == null || other == null) return;
			GameObject go = self.gameObject;
			Rigidbody2D body = self.attachedRigidbody;
			if (go.activeInHierarchy) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			if (body != null && body.gameObject != go && body.gameObject.activeInHierarchy) {
				body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
