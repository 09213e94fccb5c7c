using UnityEngine;
using System.Collections;

/// <summary>
/// Steering enemy. It seeks a point on a circle ahead of itself while wandering, and calls Attack
/// when lured or in aggro range. Attack does nothing here.
/// </summary>
public class BigFishAI : BaseAI {

	[HideInInspector]
	public Vector2 moveDir;				//direction of acceleration
	int wanderDir;
	[HideInInspector]
	public bool isWandering = false;
	public float wanderTurnRateMin;
	public float wanderTurnRateMax;
	public float wanderTurnSpeed;
	public float wanderDistance;
	GameObject wanderPoint;
	[HideInInspector]
	public float theta; // the wander circle angle
	[HideInInspector]
	public Vector3 circlePoint; // used to offset the seek point
	[HideInInspector]
	public Vector2 lookDir;
	[HideInInspector]
	public Vector3 euler;
	public float proxim;	//proximity distance where the AI stop
	[HideInInspector]
	public Vector3 lookAtEuler;
	public float lookAtTargetSpeed = 2.0f;
	public float lookAtHeadingSpeed = 10.0f;
	
	//function when ai is first activated
	public override void Init () {
		base.Init();
		isWandering = false;
		wanderPoint = new GameObject("WanderPoint");
		wanderPoint.transform.parent = transform;
		theta = 0;
		circlePoint = Vector3.zero;
		Physics2D.IgnoreLayerCollision(11,11); // Enemies don't collide with each other.
	}
	
	//ai logic
	public override void UpdateAI () {
		float dist = Vector3.Distance(transform.position, target.position);
		// Lure only counts inside lureRadius. Inside aggroRadius the enemy attacks regardless of
		// lure.
		if ((target.GetComponent<PlayerController>().lure >= lureRequirement && dist < lureRadius) || (dist < aggroRadius)) {	//If player's lure is a high enough level and the player enters the patrol radius
			isWandering = false;
			Attack();
		} else {
			// isWandering restarts WanderPattern once per wander phase. Attacking clears it, so
			// the next wander phase starts a fresh pattern.
			if (!isWandering) {
				isWandering = true;
				StopCoroutine("WanderPattern");
				StartCoroutine("WanderPattern");
			}
			Wander();
		}
	}
	
	//Physics function for ai
	public override void UpdatePhysics () {
		//Adds a fraction of acceleration towards target location to current velocity
		GetComponent<Rigidbody2D>().velocity += moveDir * accel * Time.deltaTime;
		
		//Clamp median velocity below maxSpeed
		GetComponent<Rigidbody2D>().velocity = Vector2.ClampMagnitude(GetComponent<Rigidbody2D>().velocity, maxSpeed);
	}

	//called to make sure that the AI doesn't trigger again until finished
	public virtual void Attack () {
	}
	
	//Steering behaviour/pattern when the AI is not seeking the player
	public virtual void Wander () {
		
		// wanderDir stays 0 until WanderPattern first runs, so theta holds still until then. %
		// keeps theta within (-2π, 2π) with its sign.
		theta += wanderDir * wanderTurnSpeed * Time.deltaTime;
		theta %= 2f * Mathf.PI;
		circlePoint.x = Mathf.Cos(theta);
		circlePoint.y = Mathf.Sin(theta);
		
		// euler.z is in degrees and converted to radians. With wanderDistance 3 the seek point is
		// 3 units along the heading, plus a unit-circle offset that sweeps with theta.
		wanderPoint.transform.position = transform.position + (Vector3)Mathg.GetHeading(euler.z * Mathf.PI / 180) * wanderDistance + circlePoint;
		
		moveDir = Seek(wanderPoint.transform.position);
		LookAtHeading();
	}
	
	/// <summary>
	/// Flips the turn direction after a random wait in [wanderTurnRateMin, wanderTurnRateMax]. It
	/// restarts itself until stopped by name.
	/// </summary>
	IEnumerator WanderPattern () {
		wanderDir = 1;
		yield return new WaitForSeconds(Random.Range(wanderTurnRateMin, wanderTurnRateMax));
		wanderDir = -1;
		yield return new WaitForSeconds(Random.Range(wanderTurnRateMin, wanderTurnRateMax));
		StartCoroutine("WanderPattern");
	}

	public Vector3 Seek (Vector3 target) {
		
		// Not normalized, so moveDir, and with it the acceleration, grows with distance.
		// UpdatePhysics still clamps the speed to maxSpeed.
		return target - transform.position;
	}
	
	public void LookAtHeading () {
		lookDir = this.GetComponent<Rigidbody2D>().velocity.normalized;
		euler = this.transform.eulerAngles;
		// The -90 turns the local up axis, not +x, toward the velocity. With zero velocity lookDir
		// is zero and the target angle becomes -90.
		euler.z = Mathf.LerpAngle(euler.z, Mathf.Atan2(lookDir.y, lookDir.x) * Mathf.Rad2Deg - 90, lookAtHeadingSpeed * Time.deltaTime);
		this.transform.eulerAngles = euler;
		lookAtEuler = euler;
	}
	
	public void LookAtTarget () {
		lookDir = (target.transform.position - transform.position).normalized;
		euler = this.transform.eulerAngles;
		euler.z = Mathf.LerpAngle(euler.z, Mathf.Atan2(lookDir.y, lookDir.x) * Mathf.Rad2Deg - 90, lookAtTargetSpeed * Time.deltaTime);
		this.transform.eulerAngles = euler;
		lookAtEuler = euler;
	}		

}
