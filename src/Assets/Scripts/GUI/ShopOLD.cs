/*
 * Docks the player's ship when it enters this trigger. It takes control away and eases the ship to
 * DockTarget at endRotDeg degrees. It then opens the menu found as shopType plus "ShopMenu", or
 * gives control back if no such menu exists. While the menu is open, any movement input closes it
 * and eases the ship to UndockTarget, turned a further 180 degrees, before control returns. Update
 * drives both moves through movePlayer and curTime, and compares endPos with endPosUndock to tell
 * which move just ended.
 */
using UnityEngine;

public class ShopOLD : MonoBehaviour {
	public Object shopType;
	public float dockTime;
	public float endRotDeg;

	GameObject shop;
	GameObject player;
	PlayerController playerController;
	ThrusterParticlesController thrusters;

	bool movePlayer;
	float curTime;
	Vector3 startPos;
	Vector3 endPos;
	Vector3 endPosDock;
	Vector3 endPosUndock;
	Quaternion startRot, endRot;
	Vector2 input;

	// Use this for initialization
	void Start () {
		player = MultiTags.FindWithMultiTag("Player");
		playerController = player.GetComponent<PlayerController>();
		thrusters = GameObject.Find("Thrusters").GetComponent<ThrusterParticlesController>();
		// The menu may not exist, and every later use of shop checks it first.
		shop = GameObject.Find(shopType.ToString() + "ShopMenu");
		if(shop) {
			shop.SetActive(false);
		}

		endPos = new Vector3(0, 0, 0);
		endPosDock = transform.Find("DockTarget").transform.position;
		endPosUndock = transform.Find("UndockTarget").transform.position;
		endRot = new Quaternion();

		input = new Vector2(0, 0);
	}
	
	// Update is called once per frame
	void Update () {
		if(movePlayer) {
			curTime += Time.deltaTime;
			if(curTime <= dockTime) {
				float perc = curTime / dockTime; // Fraction of time passed
                // Smootherstep, 6p^5 - 15p^4 + 10p^3: for example, p = 0.25 gives about 0.104 and
                // p = 0.5 gives 0.5.
                perc = perc * perc * perc * (perc * (6f * perc - 15f) + 10f); // Apply ease function
				player.transform.position = Vector3.Lerp(startPos, endPos, perc);
				player.transform.rotation = Quaternion.Lerp(startRot, endRot, perc);
			} else {
				// The undock move just ended, so control returns and no menu opens.
				if(endPos == endPosUndock) {
					curTime = 0;
					movePlayer = false;
					playerController.canMove = true;
					thrusters.SetThrusterMode(ThrusterMode.None);
				} else {
					curTime = 0;
					movePlayer = false;
					thrusters.SetThrusterMode(ThrusterMode.None);
					if(shop) {
						shop.SetActive(true);
					} else {
						playerController.canMove = true;
					}
				}
			}
		}

		if(shop && shop.activeSelf) {
			input.x = CustomControls.GetAxis("Horizontal");
			input.y = CustomControls.GetAxis("Vertical");
			// Any nonzero axis input counts as leaving the shop.
			if(input != Vector2.zero) {
				shop.SetActive(false);
				startPos = player.transform.position;
				startRot = player.transform.rotation;
				endPos = endPosUndock;
				endRot.eulerAngles = new Vector3(0, 0, endRotDeg + 180);
				movePlayer = true;
				thrusters.SetThrusterMode(ThrusterMode.Normal);
			}
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		if(other.gameObject.HasTag("Player")) {
			playerController.canMove = false;
			startPos = player.transform.position;
			startRot = player.transform.rotation;
			endPos = endPosDock;
			endRot.eulerAngles = new Vector3(0, 0, endRotDeg);
			movePlayer = true;
			thrusters.SetThrusterMode(ThrusterMode.Normal);
		}
	}
}
