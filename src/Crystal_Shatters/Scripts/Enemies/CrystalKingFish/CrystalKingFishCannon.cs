/*
 * Drives a repeating frost-beam attack on a timer. While `firingBeam` is set, Update counts down a
 * randomized cooldown and starts the FireBeam coroutine. FireBeam winds up the animator, enables
 * the `FiringCollider`, shows charge particles, then stretches the collider's scale toward
 * `beamEndSize` before holding it and shrinking it back. The beam and charge particle roots are
 * parented under the collider's parent while in use and detached to the scene root when switched
 * off. Start must run first, because every other method relies on the child transforms it finds.
 * When the WeakPoint's health reaches zero or below, the beam and particles are shut off and the
 * component disables itself.
 */
using UnityEngine;
using System.Collections;

public class CrystalKingFishCannon : MonoBehaviour {

	public bool firingBeam = false;
	[HideInInspector]
	public float originalBeamCooldownTimer;
	/// <summary>
	/// Target local scale of the beam collider; only its x is used to decide when growth is
	/// finished.
	/// </summary>
	public Vector2 beamEndSize = new Vector2(1.4f, 22f);
	public float beamCooldownTimer = 8f;
	public float beamMoveSpeed = 15f;
	/// <summary>
	/// Child named `FiringCollider`; its parent is where the particle roots are attached while
	/// active.
	/// </summary>
	private Transform beamObject;
	/// <summary>
	/// Start sizes recorded from each child particle system, one entry per system in
	/// `GetComponentsInChildren` order.
	/// </summary>
	private float[] frostBeamParticlesStartSizes;
	private float[] frostBeamChargeParticlesStartSizes;
	private ParticleSystem[] frostBeamParticles;
	private ParticleSystem[] frostBeamChargeParticles;
	private Transform frostBeamParticlesTransform;
	private Transform frostBeamChargeParticlesTransform;
	public Animator animator;
	private string[] sfx = new string[] {"VO/Enemies/CrystalBiome/CrystalDragon/CrystalDragon_beam",
		"VO/Enemies/CrystalBiome/KingFish/KingFish_eyeBeam"};
	private WeakPoint weakPoint;
	public bool isEyeBall = false;

	// Use this for initialization
	void Start () 
	{		
		// Read every frame by Update to detect the death of the part this cannon sits on.
		weakPoint = GetComponent<WeakPoint>();
		if(!isEyeBall)
		{
			animator = transform.Find("frostMouthCenter").GetComponent<Animator>();
		}
		// Must be found before the Initialize calls below, since their Deactivate step reparents
		// the particles under this transform's parent.
		beamObject = transform.Find("FiringCollider");
		frostBeamParticlesTransform = transform.Find("FrostBeamParticles");
		frostBeamChargeParticlesTransform = transform.Find("FrostBeamChargeParticles");
		originalBeamCooldownTimer = beamCooldownTimer;
		// The first shot gets a wider and partly shortened delay than later ones; with the default
		// 8 it falls between 8*0.8-2 = 4.4 and 8*2-2 = 14 seconds.
		beamCooldownTimer = (beamCooldownTimer * Random.Range(0.8f, 2f)) - 2f;
		// The Initialize loops write one slot per child particle system found, so those children
		// must not outnumber 4 and 3.
		frostBeamParticlesStartSizes = new float[4];
		frostBeamChargeParticlesStartSizes = new float[3];
		InitializeFrostBeamParticles();
		InitializeFrostBeamChargeParticles();

		AudioManager.Generate(gameObject, sfx, true);
	}

	private void InitializeFrostBeamChargeParticles()
	{
		frostBeamChargeParticles = frostBeamChargeParticlesTransform.GetComponentsInChildren<ParticleSystem>();
		// Deactivating first plays each system with emission off and detaches the root, so nothing
		// is emitted until the attack asks for it.
		DeactivateFrostBeamChargeParticles();
		for(int i=0; i < frostBeamChargeParticles.Length; i++)
		{
			frostBeamChargeParticlesStartSizes[i] = frostBeamChargeParticles[i].startSize;
		}
	}

	private void InitializeFrostBeamParticles()
	{
		frostBeamParticles = frostBeamParticlesTransform.GetComponentsInChildren<ParticleSystem>();
		DeactivateFrostBeamParticles();
	
		for(int i=0; i < frostBeamParticles.Length; i++)
		{
			frostBeamParticlesStartSizes[i] = frostBeamParticles[i].startSize;
		}
	}

	/// <summary>
	/// Attaches the beam particles under the collider's parent at a fixed local pose: origin
	/// rotated 90 degrees for the mouth, or offset (1, -1.33) at 332 degrees for an eyeball. It
	/// then starts any stopped system and sets emission to `activate`. Passing false leaves the
	/// systems playing with emission off, so particles already emitted can finish.
	/// </summary>
	private void ActivateFrostBeamParticles(bool activate = true)
	{
		if(frostBeamParticlesTransform == null || beamObject == null)
			print(name);

		frostBeamParticlesTransform.gameObject.transform.SetParent(beamObject.transform.parent);
		if(!isEyeBall)
		{
			frostBeamParticlesTransform.localPosition = Vector3.zero;
			frostBeamParticlesTransform.localEulerAngles = new Vector3(0, 0, 90f);
		}
		else
		{
			frostBeamParticlesTransform.localPosition = new Vector2(1f, -1.33f);
			frostBeamParticlesTransform.localEulerAngles = new Vector3(0f, 0f, 332f);
		}
		for(int i=0; i < frostBeamParticles.Length; i++)
		{
			if(!frostBeamParticles[i].isPlaying)
				frostBeamParticles[i].Play();
			frostBeamParticles[i].enableEmission = activate;
		}
	}

	private void ActivateFrostBeamChargeParticles(bool activate = true)
	{		
		if(frostBeamChargeParticlesTransform == null || beamObject == null)
			print(name);

		// Same placement scheme as the beam particles; only the mouth rotation differs, with a
		// small y tilt of 0.7.
		frostBeamChargeParticlesTransform.gameObject.transform.SetParent(beamObject.transform.parent);
		if(!isEyeBall)
		{
			frostBeamChargeParticlesTransform.localPosition = Vector3.zero;
			frostBeamChargeParticlesTransform.localEulerAngles = new Vector3(0, 0.7f, 90f);
		}
		else
		{
			frostBeamChargeParticlesTransform.localPosition = new Vector2(1f, -1.33f);
			frostBeamChargeParticlesTransform.localEulerAngles = new Vector3(0f, 0f, 332f);
		}

		for(int i=0; i < frostBeamChargeParticles.Length; i++)
		{
			if(!frostBeamChargeParticles[i].isPlaying)
				frostBeamChargeParticles[i].Play();
			frostBeamChargeParticles[i].enableEmission = activate;
		}
	}

	private void DeactivateFrostBeamParticles()
	{
		ActivateFrostBeamParticles(false);
		// Detaching after emission is turned off keeps lingering particles in place instead of
		// following the fish.
		frostBeamParticlesTransform.gameObject.transform.SetParent(null);
	}

	private void DeactivateFrostBeamChargeParticles()
	{
		ActivateFrostBeamChargeParticles(false);
		frostBeamChargeParticlesTransform.gameObject.transform.SetParent(null);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(firingBeam)
		{
			// The countdown only runs while `firingBeam` is true; turning it off pauses the timer
			// rather than resetting it.
			if(beamCooldownTimer >= 0)
				beamCooldownTimer -= Time.deltaTime * 1;
			else
			{
				StartCoroutine("FireBeam");
				// Later delays: `Random.Range(1, 5)` is the integer overload and yields 1 to 4.
				// With an original of 8 the next wait is 6.4+1 = 7.4 to 9.6+4 = 13.6 seconds.
				beamCooldownTimer = (originalBeamCooldownTimer * Random.Range(0.8f, 1.2f)) + Random.Range(1, 5);
			}
		}

		// Checked regardless of `firingBeam`, so a dead part is shut down even while idle.
		if(weakPoint.health <= 0)
		{
			beamObject.gameObject.SetActive(false);
			DeactivateFrostBeamChargeParticles();
			DeactivateFrostBeamParticles();
			enabled = false;
		}
	}

	/// <summary>
	/// With default values, a shot takes 1.4 s of wind-up, 2 s of charge, the growth phase, then a
	/// 1.5 s hold. The collider is live from the start of the charge until the very end.
	/// </summary>
	IEnumerator FireBeam()
	{
		if(animator != null)
		{
			animator.SetBool("Attack", true);
			animator.SetBool("Stop", false);
		}

		// The eyeball variant adds its own sound at wind-up; the mouth relies on the beam sound
		// alone.
		if(isEyeBall)
		{
			AudioManager.Play(gameObject, "VO/Enemies/CrystalBiome/KingFish/KingFish_eyeBeam");
		}

		yield return new WaitForSeconds(1.4f);
		beamObject.GetComponent<Collider2D>().enabled = true;
		ActivateFrostBeamChargeParticles();
		yield return new WaitForSeconds(2f);
		DeactivateFrostBeamChargeParticles();
		ActivateFrostBeamParticles();
		AudioManager.Play(gameObject, "VO/Enemies/CrystalBiome/CrystalDragon/CrystalDragon_beam");
		// Growth stops once x passes 90% of the target (1.26 for 1.4). Starting from the (1, 1)
		// scale restored below, MoveTowards travels straight toward (1.4, 22), about 21 units, so
		// x reaches 1.26 at 65% of the path: roughly 13.7 units, about 0.9 s at speed 15.
		while(beamObject.transform.localScale.x <= beamEndSize.x * .9f)
		{
			beamObject.transform.localScale = Vector2.MoveTowards(beamObject.transform.localScale, beamEndSize, beamMoveSpeed  * Time.deltaTime);
			yield return 0;
		}
		if(animator != null)
		{
			animator.SetBool("Stop", true);
			animator.SetBool("Attack", false);
		}
		yield return new WaitForSeconds(1.5f);
		AudioManager.Stop(gameObject, "VO/Enemies/CrystalBiome/CrystalDragon/CrystalDragon_beam");
		// Restores the resting size that the next shot grows from.
		beamObject.transform.localScale = new Vector2(1f, 1f);
		DeactivateFrostBeamParticles();
		beamObject.GetComponent<Collider2D>().enabled = false;
	}
}
