// Stand-in for UnityEngine.Rigidbody2D (Unity engine): a 2D body that Physics2D.Step integrates (forces, velocity, drag, torque).
using System;

namespace UnityEngine {
	public class Rigidbody2D : Component {
		[SerializeField] Vector2 m_Velocity;
		[SerializeField] float m_AngularVelocity;
		[SerializeField] float m_Mass = 1f;
		[SerializeField] float m_LinearDrag;
		[SerializeField] float m_AngularDrag = 0.05f;
		[SerializeField] float m_GravityScale = 1f;
		[SerializeField] bool m_IsKinematic;
		[SerializeField] bool m_FreezeRotation;
		Vector2 force;
		float torque;

		public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
		public float angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; } }
		public float mass { get { return m_Mass; } set { m_Mass = Mathf.Max(value, 0.0001f); } }
		public float drag { get { return m_LinearDrag; } set { m_LinearDrag = value; } }
		public float angularDrag { get { return m_AngularDrag; } set { m_AngularDrag = value; } }
		public float gravityScale { get { return m_GravityScale; } set { m_GravityScale = value; } }
		public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
		public bool freezeRotation { get { return m_FreezeRotation; } set { m_FreezeRotation = value; } }

		public void AddForce(Vector2 f) { force += f; }
		public void AddTorque(float t) { torque += t; }

		// Box2D's order: velocities from gravity, forces and damping (dynamic bodies only), then positions (kinematic bodies too).
		internal void Integrate(float dt) {
			if (!m_IsKinematic) {
				m_Velocity += (Physics2D.gravity * m_GravityScale + force / m_Mass) * dt;
				m_Velocity *= 1f / (1f + dt * m_LinearDrag);
				if (!m_FreezeRotation) {
					m_AngularVelocity += torque / Inertia() * Mathf.Rad2Deg * dt;
					m_AngularVelocity *= 1f / (1f + dt * m_AngularDrag);
				}
			}
			force = Vector2.zero;
			torque = 0f;
			if (m_FreezeRotation) m_AngularVelocity = 0f;
			Transform t = transform;
			if (m_Velocity.x != 0f || m_Velocity.y != 0f) t.position += (Vector3)(m_Velocity * dt);
			if (m_AngularVelocity != 0f) t.rotation = Quaternion.AngleAxis(m_AngularVelocity * dt, Vector3.forward) * t.rotation;
		}

		// Rotational inertia from the body's own collider (mass spread over its shape); 1 per unit of mass without one.
		float Inertia() {
			Collider2D c = GetComponent<Collider2D>();
			float k = c != null ? c.GetShape().InertiaPerMass() : 0f;
			return m_Mass * (k > 0f ? k : 1f);
		}
	}
}
