// Stand-in for PolyNavAgent (PolyNav 2D pathfinding, with this game's additions): no nav mesh, the agent moves straight towards its destination.
using System.Collections.Generic;
using UnityEngine;

public class PolyNavAgent : MonoBehaviour {
	public static List<PolyNavAgent> allAgents = new List<PolyNavAgent>();

	public float maxSpeed = 3.5f;
	// inertia: from rest the agent reaches full speed in mass / 60 seconds
	public float mass = 20f;
	public float rotateSpeed = 350f;
	// within slowingDistance of the goal the speed falls towards zero, losing at most decelerationRate units/s each second
	public float slowingDistance = 1f;
	public float decelerationRate = 2f;
	public Vector2 velocity;

	// the game's additions: the agent moves only while usingPathfinding; its top speed is maxSpeed times the speed factors
	public bool usingPathfinding;
	public bool beginNewPath = true;
	public float waitVariationForUpdateTimer;
	public int missCounter;
	public float collisionSpeed = 1f;
	public float currentCollisionSpeed = 1f;
	public float slowAmount = 1f;
	public float eliteSpeed = 1f;
	public float harpoonSpeed = 1f;

	const float stoppingDistance = 0.1f;
	Vector2 goal;
	bool hasPath;
	float speed;

	public float currentSpeed {
		get { return velocity.magnitude; }
	}

	// every point can be reached in a straight line: there are no obstacles to go round
	public bool SetDestination(Vector2 goal) {
		this.goal = goal;
		hasPath = true;
		return true;
	}

	void OnEnable() {
		allAgents.Add(this);
	}

	void OnDisable() {
		allAgents.Remove(this);
	}

	// LateUpdate, so that the game's AI subclasses (which declare their own Update) do not hide the movement
	void LateUpdate() {
		if (!hasPath || !usingPathfinding) {
			speed = 0;
			velocity = Vector2.zero;
			return;
		}
		Vector2 toGoal = goal - (Vector2)transform.position;
		float distance = toGoal.magnitude;
		if (distance <= stoppingDistance) {
			hasPath = false;
			beginNewPath = true;
			speed = 0;
			velocity = Vector2.zero;
			return;
		}
		float topSpeed = Mathf.Max(0, maxSpeed * harpoonSpeed * slowAmount * eliteSpeed * currentCollisionSpeed);
		float wanted = distance < slowingDistance ? topSpeed * distance / slowingDistance : topSpeed;
		if (speed > topSpeed) {
			speed = topSpeed;
		}
		if (wanted >= speed) {
			speed = mass > 0 ? Mathf.MoveTowards(speed, wanted, topSpeed * 60f / mass * Time.deltaTime) : wanted;
		} else {
			speed = Mathf.MoveTowards(speed, wanted, decelerationRate * Time.deltaTime);
		}
		Vector2 direction = toGoal / distance;
		velocity = direction * speed;
		Vector2 step = direction * Mathf.Min(speed * Time.deltaTime, distance);
		transform.position += new Vector3(step.x, step.y, 0);
	}
}
