/*
 * Moves a thrown bomb in a straight line, turns it to face its heading, and explodes it either
 * when its lifetime falls to 1 or when it touches a HardSurface-tagged collider. The explosion
 * spawns a particle effect and a short-lived FireRuneExplosion that carries this bomb's damage.
 * The spawner sets direction, speed and bombType right after Instantiate, and Start reads them on
 * the next frame. Start also jitters the speed by ±10% and ignores collisions with the player.
 */
using UnityEngine;

public class BombBehavior : MonoBehaviour 
{
	[HideInInspector]
	public Vector2 direction;
	public float speed = 0;
	public GameObject explosionParticles;
	private bool hasRun;
	private Collider2D playerCollider;
	private ParticleSystem[] particles;
	[HideInInspector]
	public int bombType;
	private float damage;
	private SpriteRenderer spriteRenderer;
	private GameObject victim;
	public GameObject fireDamage;

	public float lifeTime = 3;
	// Use this for initialization
	void Start () 
	{
		playerCollider = MultiTags.FindWithMultiTag("Player").GetComponent<Collider2D>();
		Physics2D.IgnoreCollision(playerCollider, GetComponent<Collider2D>());
		speed = Random.Range(0.9f,1.1f)*speed;
		spriteRenderer = GetComponent<SpriteRenderer>();
		
		// Types 0 to 3 map to damage 25, 50, 75 and 100. Any other value keeps the prefab's sprite
		// and damage 0.
		switch(bombType)
		{
			case 0:
      			spriteRenderer.sprite = Resources.Load<Sprite>("Sprites/BombCSprite");
				damage = 25.0f;
				break;
			case 1:
      			spriteRenderer.sprite = Resources.Load<Sprite>("Sprites/BombUSprite");
				damage = 50.0f;
				break;
			case 2:
      			spriteRenderer.sprite = Resources.Load<Sprite>("Sprites/BombRSprite");
				damage = 75.0f;
				break;
			case 3:
      			spriteRenderer.sprite = Resources.Load<Sprite>("Sprites/BombESprite");
				damage = 100.0f;
				break;
		}
		
	}
	void FixedUpdate()
	{
		// Inside FixedUpdate, Time.deltaTime returns the fixed timestep.
		this.transform.position += (Vector3)direction*speed*Time.deltaTime;
		Vector3 temp = transform.eulerAngles;
		// The -90 offset makes the sprite's up axis point along the heading. For example, a
		// direction of (1,0) gives -90°.
		temp.z = Mathf.Atan2(direction.y,direction.x)*Mathf.Rad2Deg-90.0f;
		transform.eulerAngles = temp;
		
	}
	void Update()
	{
		lifeTime -= Time.deltaTime;
		// The lifetime starts at 3, so an untouched bomb explodes after about two seconds.
		if(lifeTime <= 1)
		{
			ActivateExplosionParticles();
			Destroy (gameObject);
			
		}
	}
	private void ActivateExplosionParticles(bool activate = true)
	{
		GameObject explosion = (GameObject)Instantiate(explosionParticles, transform.position, Quaternion.identity);
		GameObject fireExplosion = (GameObject)Instantiate(fireDamage, transform.position, Quaternion.identity);
		fireExplosion.GetComponent<FireRuneExplosion>().damage = damage;
		fireExplosion.GetComponent<FireRuneExplosion>().isBomb = true;
		// The damage object lives for 0.1 s, which limits its hit window, while the visual effect
		// lasts 2 s.
		Destroy (fireExplosion, 0.1f);
		Destroy (explosion, 2);
	
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.gameObject.HasTag("HardSurface"))
		{
			// Each NormalFishInner tag level walks one more parent up, so victim ends on the
			// fish's root object. Other HardSurface objects leave victim unchanged but still
			// detonate the bomb.
			if(other.gameObject.HasTag("WeakPoint"))
			{
				victim = other.gameObject;
			}
			else if(other.gameObject.HasTag("NormalFish"))
			{
				victim = other.gameObject;
			}
			else if(other.gameObject.HasTag("NormalFishInner"))
			{
				victim = other.transform.parent.gameObject;
			}
			else if(other.gameObject.HasTag("NormalFishInner2"))
			{
				victim = other.transform.parent.transform.parent.gameObject;
			}
			else if(other.gameObject.HasTag("NormalFishInner3"))
			{
				victim = other.transform.parent.transform.parent.transform.parent.gameObject;
			}
			else if(other.gameObject.HasTag("NormalFishInner4"))
			{
				victim = other.transform.parent.transform.parent.transform.parent.transform.parent.gameObject;
			}
			ActivateExplosionParticles();
			Destroy (gameObject);
			
		}
	}
}
