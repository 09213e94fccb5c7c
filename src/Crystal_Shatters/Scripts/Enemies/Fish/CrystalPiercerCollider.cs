/*
 * Child collider that, while touching anything tagged `Destructible`, spawns `spawnDestructible`
 * at the first contact point at most once per `SpawnCooldown` and flags the owning AI as hitting a
 * structure for 0.25 s. Update pins it to its starting local position and its parent's rotation,
 * so physics contacts cannot shift it.
 */
using UnityEngine;

public class CrystalPiercerCollider : MonoBehaviour {
	public GameObject spawnDestructible;
	public BasePathFindingAI baseAI;
	public float RelativeVelocityRequired = 1f; 
	public float SpawnCooldown = 0.1f;
	private float cooldownTimer;
	private Vector3 wantedPosition;
	private Collider2D piercerCollider2D;
	public bool isLargeFish;

	// Use this for initialization
	void Start () 
	{
		cooldownTimer = 0.1f;
		cooldownTimer = SpawnCooldown;
		piercerCollider2D = GetComponent<Collider2D>();
		wantedPosition = transform.localPosition;
	}
	
	public void OnCollisionStay2D(Collision2D collision)
	{
		if(MultiTagsHelperMethods.HasTag(collision.gameObject, "Destructible") && cooldownTimer <= 0 )
		{
			// Only the first contact point is used, even when several exist.
			var contact = collision.contacts[0];
			Instantiate(spawnDestructible, contact.point, transform.rotation);
			cooldownTimer = SpawnCooldown;
			if(baseAI != null)
			{
				baseAI.collidingWithStructureTimer = 0.25f;
			}
		}
	}

	// Update is called once per frame
	protected virtual void Update () 
	{

		transform.localPosition = wantedPosition;
		transform.rotation = transform.parent.rotation;
		// The timer keeps falling below zero between spawns; any value at or under zero allows the
		// next spawn.
		cooldownTimer -= Time.deltaTime;
	}
}
