using UnityEngine;
using System.Collections;

/// <summary>
/// Attack loop: move to one of numPoints spots around the player, wind up, charge at the player,
/// cool down, repeat.
/// </summary>
public class ChargerAI : BigFishAI {

	float tempAccel;
	float tempMaxSpeed;
	
	public float chaseAccel;
	public float chaseMaxSpeed;
	public float chargeWaitAccel;
	public float chargeWaitMaxSpeed;
	public float chargeAccel;
	public float chargeMaxSpeed;
	
	public float chargeDelay;
	public float chargeLength;
	public float chargeCooldown;
	
	[Range(2, 8)]
	public int numPoints;
	public float radius;
	
	[SerializeField]
	private float hornDamage;
	[SerializeField]
	private float hornKnockback;
	
	Vector3 seekPoint;
	float seekAngle;
	Vector2 point;

	bool inAttackSequence;

	public override void Init () {
		base.Init();
		point = Vector2.zero;
		inAttackSequence = false;
		point = Vector2.zero;
		// The base limits are kept so Wander can restore them after Charge overrides accel and
		// maxSpeed.
		tempAccel = accel;
		tempMaxSpeed = maxSpeed;
		// Finding horn components in start instead of serializing the component in the editor because
		// we are using a prefab so it will be editing prefabs by accident or it won't let you change
		// variables, possibly
		IcePiercerHornDamage hornDamageComponent = transform.Find("Head/HornCollider").GetComponent<IcePiercerHornDamage>();
		// The horn damage values come from this charger's serialized fields.
		hornDamageComponent.damage = hornDamage;
		hornDamageComponent.playerKnockback = hornKnockback;
	}

	public override void Attack () {
		
		// Charge starts only once per attack phase. It restarts itself while inAttackSequence
		// stays true.
		if (!inAttackSequence) {
			inAttackSequence = true;
			StartCoroutine("Charge");
		}
		
		if (anim.GetBool("isCharging")) {
			LookAtTarget();
		} else {
			LookAtHeading();
		}
		
		// Stop attacking if the charger dies.
		if (health <= 0) {
			StopCoroutine("Charge");
		}
		
	}

	// The player left aggro and lure range: end the attack sequence and wander
	public override void Wander () {
		// Stopping Charge mid-step skips its own reset lines, so animator speed, isCharging and
		// movement limits are restored here.
		if (inAttackSequence) {
			inAttackSequence = false;
			StopCoroutine("Charge");
			anim.speed = 1;
			anim.SetBool("isCharging", false);
			accel = tempAccel;
			maxSpeed = tempMaxSpeed;
		}
		base.Wander();
	}

	IEnumerator Charge () {
	
		// Random.Range with ints excludes the upper bound, so there are numPoints evenly spaced
		// angles. With numPoints 4 these are 0, π/2, π and 3π/2.
		seekAngle = 2 * Mathf.PI / numPoints * Random.Range(0, numPoints);
		point.x = Mathf.Cos(seekAngle);
		point.y = Mathf.Sin(seekAngle);
		// The offset is fixed for this charge, but the point follows the player as it is
		// recomputed each frame.
		seekPoint = target.transform.position + (Vector3)point * radius;
		accel = chaseAccel;
		maxSpeed = chaseMaxSpeed;
		// Move to the seek point
		while (Vector3.Distance(transform.position, seekPoint) > proxim) {
			if(!inAttackSequence)
			break;
			
			// Recalculate seek point to target
			seekPoint = target.transform.position + (Vector3)point * radius;
			
			// Seek the seek point
			moveDir = Seek(seekPoint);
			yield return null;
		}
		// Wait while charging up
		moveDir = Seek(target.position);
		accel = chargeWaitAccel;
		maxSpeed = chargeWaitMaxSpeed;
		anim.SetBool("isCharging", true);
		yield return new WaitForSeconds(chargeDelay);
		// Freeze the animation to create charge up animation
		anim.speed = 0;
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		accel = chargeAccel;
		maxSpeed = chargeMaxSpeed;
		
		float timer = 0.0f;
		// Leave the charge stance and charge toward the main target
		while (timer < chargeLength) {
			// Counted with deltaTime, so chargeLength is in seconds.
			timer += Time.deltaTime;
			moveDir = Seek(target.position);
			yield return null;
		}
		anim.speed = 1;
		// Go back to idle and wait a moment until the AI does its next attack, move away from object
		anim.SetBool("isCharging", false);
		accel = chargeWaitAccel;
		maxSpeed = chargeWaitMaxSpeed;
		yield return new WaitForSeconds(chargeCooldown);
		// Start the attacks again
		if (inAttackSequence) {
			StartCoroutine("Charge");
		}
	}
}
