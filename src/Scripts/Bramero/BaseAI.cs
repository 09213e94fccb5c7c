using UnityEngine;
using System.Collections;

/// <summary>
/// Base for enemy AI. Subclasses put per-frame logic in UpdateAI and physics in UpdatePhysics.
/// Death rewards are granted here, once.
/// </summary>
public class BaseAI : MonoBehaviour {
	
	public float health;
	public float accel;						//Acceleration (in tiles per second)
	public float maxSpeed;						//Max speed (in tiles per second)
	public float maxHealth;					//Max health(in number of hits)
	public float creditsValue;				//credit value given to player upon death
	public float rngDrop;						//percent chance enemy drops an item upon death
	public float lureValue;					//Amount of lure given to player upon death of enemy
	public float lureRequirement; 			//How much lure does the player need to activate the AI
	public float aggroRadius;					//Distance where the enemy become aware of the player's location
	public float lureRadius;					//The distance when the player will be lured by this enemy; should be bigger than aggroRadius
	public Transform miniMapIcon;
	[HideInInspector]
	public float takenFlameDamageTimer;

	[HideInInspector]
	public Transform target;					//player
	[HideInInspector]
	public PlayerController targetController;
	bool testForDeadState = false;
	
	public Animator anim;					//animation object
	float alphaChangeSpeed = 1.75f;

	//Initialization function
	//This function must be called in the Start() function of derived classes

	public virtual void Init () {
		// Needs scene objects named "MiniMapSystem" and "Player". GameObject.Find returns null
		// without them, and these lines then throw.
		miniMapIcon.parent = GameObject.Find("MiniMapSystem").transform;
		target = GameObject.Find("Player").transform;
		targetController = target.GetComponent<PlayerController>();
		StartCoroutine("FadeMiniMapIcon");
		// The fade coroutine has already run its first step. Setting alpha to 0 now makes its loop
		// exit on the next check, so the icon starts hidden.
		miniMapIcon.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 0f);
		// IgnoreLayerCollision is a global physics setting. It affects every object on these
		// layers, not just this enemy.
		Physics2D.IgnoreLayerCollision(11, 10);

	}
	
	void Start () {
		Init();
	}

	//Function to be run every frame; should contain an ai controller
	//loop body
	public virtual void UpdateAI () {}
	
	//Function to be run every physics frame, used to
	//implement physics function as part of the AI movement
	//controller
	public virtual void UpdatePhysics() {}
	
	void Update () {
		//Call ai controller loop body
		UpdateAI();
		
		//death state checker
		if (health <= 0 && testForDeadState == false) {
			targetController.lure += lureValue;
			targetController.credits += creditsValue;
			miniMapIcon.GetComponent<Renderer>().enabled = false;
			StartCoroutine("KillAnimation");
			testForDeadState = true;
		} 
		// Counts down only while non-negative, so it settles just below zero until something sets
		// it again.
		if (takenFlameDamageTimer >= 0) {
			takenFlameDamageTimer -= Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Drops anim.speed by 0.03 every 0.05 s and restarts itself. From speed 1 that takes 34 steps,
	/// about 1.7 s. Then the component is disabled and the body stopped.
	/// </summary>
	public IEnumerator KillAnimation () {
		if (anim.speed >= 0) {
			anim.speed -= .03f;
		}
		yield return new WaitForSeconds(.05f);
		if (anim.speed > 0) {
			StartCoroutine("KillAnimation");
		} else {
			StopCoroutine("KillAnimation");
			this.GetComponent<BaseAI>().enabled = false;
			this.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
		}
	}

	//Calls the ai update function
	void FixedUpdate () {
		UpdatePhysics();
	}
    
	void OnTriggerEnter2D (Collider2D other) {
		if (other.gameObject.HasTag("SonarSweep")) {
			Color c = miniMapIcon.GetComponent<Renderer>().material.color;
			c.a = 1.0f;
			miniMapIcon.GetComponent<Renderer>().material.color = c;
			miniMapIcon.position = transform.position;
			miniMapIcon.rotation = transform.rotation;
			// Stopping first keeps a single fade running when sweeps overlap.
			StopCoroutine("FadeMiniMapIcon");
			StartCoroutine("FadeMiniMapIcon");
		}
	}
	
	IEnumerator FadeMiniMapIcon () {
		Color color = miniMapIcon.GetComponent<Renderer>().material.color;
		Color end = new Color(color.r, color.g, color.b, 0);
		while (miniMapIcon.GetComponent<Renderer>().material.color.a >= 0.01f) {
			color = Color.Lerp(color, end, alphaChangeSpeed * Time.deltaTime);
			miniMapIcon.GetComponent<Renderer>().material.color = color;
			yield return null;
		}
		miniMapIcon.GetComponent<Renderer>().material.color = end;
	}

		
}
