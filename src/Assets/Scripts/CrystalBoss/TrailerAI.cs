using UnityEngine;
using System.Collections;

public class TrailerAI : BigFishAI {

	public float initialRadius;
	public float endRadius;
	
	private float currentRadius;

	public float turnSpeed;
	public float radiusSpeed;
	private int radiusDir;

	private Vector3 seekPoint;
		
	private bool canAttack;

	public GameObject crystal;
	public float crystalSpawnRate;

	public override void Init () {
			
			base.Init();

			Vector2 circleCenterToTrailer = transform.position - target.transform.position; 

			Vector2 targetDir = Mathg.GetHeading((( target).transform.eulerAngles.z - 90) * Mathf.Deg2Rad);

			// Vector2.Angle is unsigned, 0 to 180, so the starting phase is always in the upper
			// half of the circle.
			theta = Vector2.Angle(circleCenterToTrailer, targetDir) * Mathf.Deg2Rad;

			currentRadius = initialRadius;
			// circlePoint is used before it is updated in Attack, so the first frame seeks the
			// target's own position.
			circlePoint = Vector3.zero;

			radiusDir = -1;

			canAttack = true;
	}
	
	public override void Attack () {

			// Spawn Crystals
			if (canAttack) {
					StartCoroutine ("Crystals");
			}
			
			// Move in a spiral-like orbit around the target
			seekPoint = target.transform.position + (circlePoint * currentRadius);

			// theta is in radians since it feeds Cos and Sin, so turnSpeed is radians per second.
			theta += (turnSpeed * Time.deltaTime);

			// The radius ping-pongs between endRadius and initialRadius, starting inward, and may
			// overshoot by one frame's step; endRadius must be below initialRadius.
			currentRadius += radiusDir * radiusSpeed * Time.deltaTime;

			if (currentRadius <= endRadius) { 
						
					radiusDir = 1;

			} else if (currentRadius >= initialRadius) {

					radiusDir = -1;

			}
			
			circlePoint.x = Mathf.Cos(theta);
			circlePoint.y = Mathf.Sin(theta);

			moveDir = Seek(seekPoint);

			// Rotate to the tangent of the orbit
			LookAtHeading();
	
	}

	/// <summary>
	/// canAttack is cleared first so only one crystal spawns per crystalSpawnRate seconds. The
	/// crystal prefab needs both BaseProjectile and Asteroid.
	/// </summary>
	IEnumerator Crystals() {
				
			// Spawn the crystal object
			canAttack = false;
			GameObject tempObj = Instantiate(crystal, transform.position, transform.rotation) as GameObject;

			// Make the position of the crystal spawn at a slightly different place
			float tempFloatA = Random.Range(-0.35f, 0.35f);
			float tempFloatB = Random.Range(-0.35f, 0.35f);
			// Offsets up to 0.35 on each axis.
			tempObj.transform.position += new Vector3(tempFloatA, tempFloatB, 0);
			tempObj.transform.rotation = transform.rotation;

			// Keep the crystal in place
			tempObj.GetComponent<BaseProjectile>().isMoving = false;

			// Initialize the crystal
			tempObj.GetComponent<Asteroid>().Init();

			// wait for next event
			yield return new WaitForSeconds(crystalSpawnRate);
			canAttack = true;
	}
}
