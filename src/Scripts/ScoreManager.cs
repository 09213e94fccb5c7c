/*
 * Tracks the run's bounty totals and, when the level ends, plays the animated score screen. Static
 * Adjust methods called from gameplay add to per-category totals on the single instance set in
 * Awake, and every public static method returns early in the Tutorial scene, where Awake skips
 * setting instance. Update copies the live sum into totalScore until the score screen finishes,
 * while a once-per-second countdown feeds a speed bonus granted only if a boss bounty exists.
 * EndGameScreenCall starts DisplayScoreScreen, which runs the inventory, camera, fade and board
 * animations, counts each category up from zero, and passes the final total to
 * Contestant.SetPlayerScore.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class ScoreManager : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake; every static method reads and writes the totals through it.
	/// </summary>
	public static ScoreManager instance = null;

	private float curZonesClearedBonus = 0f;
	public float zoneClearedBonusAmt = 1000f;
	private float curChestsOpenedBonus = 0f;
	public float chestOpenedBonusAmt = 500f;
	private float curEnemiesKilledBonus = 0f;
	public float enemyKilledBonusAmt = 150f;
	public float bossKilledBonus = 0f;
	public float bossFatalityBonus;
	public static float bossKilledMultiplier;
	private float curElitesKilledBonus = 0f;
	public float elitesKilledBonusAmt = 300f;
	public Transform[] scores;
	private Text scoreText;
	public float speedBonusDecreaseTime = 15f;
	/// <summary>
	/// Set to maxHealthMultiplier in Awake, then lowered by AdjustHealthBonus.
	/// </summary>
	private float curHealthBonus = 2f;
	private float maxHealthMultiplier = 2f;
	public float totalScore;
	private float speedRunBonusScore;
	[HideInInspector]
	public bool hasStartedSpeedRun;
	public Sprite GameOverSprite;
	[HideInInspector]
	public bool doneLoadingScore;
	[HideInInspector]
	public static bool hasWon;
	private PlayerController playerController;
	private Camera mainCamera;
	private float multiplier = 1f;
	/// <summary>
	/// Seconds left for the speed bonus, starting at 1800 (30 minutes); each remaining second is
	/// worth 10 points at the end.
	/// </summary>
	private float speedRunTimer = 1800f;
	public Text speedRunBonus;
	public Text totalBounty;
	public Text bossBounty;
	public Text eliteBossBonus;
	public Text chestBounty;
	public Text spawnZones;
	public Text elitesKilled;
	public Text enemiesKilled;
	private SpriteRenderer inventorySprites;
	public float fadeSpeed = 1;
	private Transform scoreScreen;
	public Transform bountyBoard;
	/// <summary>
	/// Indexed in step with scores and scoresNumbers, so it needs at least as many entries as
	/// scores.
	/// </summary>
	public float[] scoreTargetPositions;
	private float bountyBoardTargetPosition = 407f;
	public Transform bountyCompleteBoard;
	public Transform bountyContinueBoard;
	public GameObject[] scoresNumbers;
	public GameObject totalBountyScore;
	public GameObject totalBountyNumber;
	public RectTransform[] inventoryitems;
	/// <summary>
	/// Indexed in step with inventoryitems, one target per item.
	/// </summary>
	public Vector2[] inventoryPositions;

	void Awake () {
		if (Application.loadedLevelName == "Tutorial") {
			return;
		}
		instance = this;
		curHealthBonus = maxHealthMultiplier;
		// Stretches the overlay texture over the whole screen so FadeToBlack darkens the full
		// view.
		GetComponent<GUITexture>().pixelInset = new Rect(0, 0, Screen.width, Screen.height);
	}

	void Start () {
		if (Application.loadedLevelName == "Tutorial") {
			return;
		}
		// The objects named "Main Camera", "Score" and "Player" must exist in the scene, or these
		// lookups fail here or in later calls.
		scoreScreen = transform.Find("ScoreScreen");
		mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
		scoreText = GameObject.Find("Score").GetComponent<Text>();
		playerController = GameObject.Find("Player").GetComponent<PlayerController>();
		// Static state carries over between scene loads, so the win flag is cleared for each new
		// level.
		hasWon = false;

		StartCoroutine(AdjustSpeedScore());
	}

	IEnumerator AdjustSpeedScore() {
		// Decrements before each one-second wait and stops when levelOver is set
		// (DisplayScoreScreen does this) or the timer drops below zero; a timer at 0 ends at -1.
		while(speedRunTimer >= 0 && !playerController.levelOver) {
			speedRunTimer--;
			yield return new WaitForSeconds(1f);
		}
	}

	void Update () {
		if (Input.GetKeyDown("space")) {
		}
		if (Application.loadedLevelName == "Tutorial") {
			return;
		}
		// Keeps totalScore equal to the live sum until DisplayScoreScreen sets doneLoadingScore,
		// after which the final total with the speed bonus is kept.
		if (Application.loadedLevelName != "Map" && !doneLoadingScore) {
			totalScore = GetScore();
		}
	}

	IEnumerator SpeedRun() {
		if (Application.loadedLevelName == "Tutorial") {
			yield break;
		}
		while(speedRunTimer > 0) {
			yield return new WaitForSeconds(1);
			speedRunTimer--;
		}
	}

	public static void EndGameScreenCall() {
		if (Application.loadedLevelName == "Tutorial") {
			return;
		}
		// Started by name, so the coroutine must keep exactly this name.
		instance.StartCoroutine("DisplayScoreScreen");
	}

	IEnumerator DisplayScoreScreen() {
		// On a loss, the header shows the game-over sprite at its native pixel size.
		if (!hasWon) {
			Image temp = scoreScreen.Find("Header").GetComponent<Image>();
			temp.sprite = GameOverSprite;
			temp.rectTransform.localScale = Vector3.one;
			temp.SetNativeSize();
			temp.rectTransform.localScale = Vector3.one;
		}
		
		yield return new WaitForSeconds(3);

		if (Application.loadedLevelName == "Tutorial") {
			yield break;
		}
		// Setting levelOver also stops the AdjustSpeedScore countdown, fixing the seconds left for
		// the speed bonus.
		playerController.levelOver = true;

		// Starts one inventory slide per frame.
		for (int i = 0; i < inventoryitems.Length; i++) {
			StartCoroutine(PanOutInventory(inventoryitems[i], inventoryPositions[i]));
			yield return 0;
		}

		StartCoroutine("FadeToBlack");
		StartCoroutine("CameraPan");

		yield return new WaitForSeconds(1);

		scoreScreen.gameObject.SetActive(true);

		//totalbountyboard pop out animation
		StartCoroutine(PanOutBountyCompleteBoard());

		yield return new WaitForSeconds(0.25f);
		StartCoroutine(PanOutBountyBoard());
		
		yield return new WaitForSeconds(0.75f);
		// Each score row slides out 0.2 s after the previous one; PanOut shows that row's number
		// once it lands.
		for (int i = 0; i < scores.Length; i++) {
			StartCoroutine(PanOut(scores[i].gameObject, scoreTargetPositions[i], scoresNumbers[i].gameObject));
			yield return new WaitForSeconds(0.2f);
		}
		totalBountyScore.SetActive(true);
		StartCoroutine(FadeInText(totalBountyScore.GetComponent<Text>(), 1f));
		totalBountyNumber.SetActive(true);
		StartCoroutine(FadeInText(totalBountyNumber.GetComponent<Text>(), 1f));

		yield return new WaitForSeconds(0.75f);

		doneLoadingScore = true;
		// Speed bonus needs a positive boss bounty and time left: 10 points per second, so 600 s
		// left gives 6000.
		if (instance.bossKilledBonus > 0 && speedRunTimer > 0) {
			speedRunBonusScore = speedRunTimer;
			speedRunBonusScore *= 10;
		}

		// Same sum as GetScore plus the speed bonus.
		totalScore = instance.curEnemiesKilledBonus + instance.curElitesKilledBonus + instance.curZonesClearedBonus + instance.curChestsOpenedBonus + bossKilledBonus + instance.speedRunBonusScore;

		float displayedScore = 0;
		float displayedEnemiesKilledBonus = 0;
		float displayedElitesKilledBountyBonus = 0;
		float displayedSpawnZonesCleared = 0;
		float displayedChestsOpenBountyBonus = 0;
		float displayedBossBounty = 0;
		float displayedSpeedRunScore = 0;

		float lerpTimer = 0;
		float factor = 1.1f;
		float lerpTime = 2.5f;
		// Counts every label up from zero over 2.5 s with an ease-out curve x = 1 - (1 - t)^2.2;
		// at t = 0.5 the labels show about 78% of their totals.
		while (lerpTimer < lerpTime) {
			lerpTimer += Time.deltaTime * 1f;
			float x = lerpTimer / lerpTime;
			if (factor == 1f) {
				x=1-(1-x)*(1-x);
			}
			else {
				x = 1 - Mathf.Pow(1 - x, 2 * factor);
			}

			// Labels are written before this frame's values are computed, so they show the
			// previous frame's values.
			chestBounty.text = " " + (int)displayedChestsOpenBountyBonus;
			spawnZones.text = " " + (int)displayedSpawnZonesCleared;
			elitesKilled.text = " " + (int)displayedElitesKilledBountyBonus;
			enemiesKilled.text = " " + (int)displayedEnemiesKilledBonus;
			bossBounty.text = " " + (int)displayedBossBounty;
			speedRunBonus.text = " " + (int)displayedSpeedRunScore;
			totalBounty.text = " " + (int)displayedScore;

			displayedEnemiesKilledBonus = LerpUnclamped(0f, instance.curEnemiesKilledBonus, x);
			displayedElitesKilledBountyBonus = LerpUnclamped(0f, instance.curElitesKilledBonus, x);
			displayedSpawnZonesCleared = LerpUnclamped(0f, instance.curZonesClearedBonus, x);
			displayedChestsOpenBountyBonus = LerpUnclamped(0f, instance.curChestsOpenedBonus, x);
			displayedBossBounty = LerpUnclamped(0f, instance.bossKilledBonus, x);
			displayedSpeedRunScore = LerpUnclamped(0f, instance.speedRunBonusScore, x);
			displayedScore = LerpUnclamped(0f, totalScore, x);

			yield return 0;
		}

		// Writes the exact totals after the loop, since the labels inside it lag one frame.
		chestBounty.text = " " + (int)instance.curChestsOpenedBonus;
		spawnZones.text = " " + (int)instance.curZonesClearedBonus;
		elitesKilled.text = " " + (int)instance.curElitesKilledBonus;
		enemiesKilled.text = " " + (int)instance.curEnemiesKilledBonus;
		bossBounty.text = " " + (int)instance.bossKilledBonus;
		speedRunBonus.text = " " + (int)instance.speedRunBonusScore;
		totalBounty.text = " " + (int)totalScore;

		StartCoroutine(PanOutContinueButton());

		// Reports the total, truncated to an integer.
		Contestant.SetPlayerScore((int)totalScore);
	}

	/// <summary>
	/// Not clamped, so value 1.2 from 0 to 100 gives 120; this is what lets the back-ease panels
	/// overshoot their targets.
	/// </summary>
	public float LerpUnclamped(float from, float to, float value) {
		return (1.0f - value) * from + value * to;
	}
		
	/// <summary>
	/// Vector2.Lerp clamps x to 0..1, so these items stop at their targets instead of overshooting
	/// like the panels.
	/// </summary>
	IEnumerator PanOutInventory(RectTransform inventoryitem, Vector2 targetPosition) {
		float lerpTimer = 0;
		float lerpTime = 2f;
		float tension = 1;
		Vector3 startPosition = inventoryitem.anchoredPosition;
		while (lerpTimer < lerpTime) {
			lerpTimer += Time.deltaTime * 1f;
			float perc = lerpTimer / lerpTime;
			float x = lerpTimer / lerpTime;
			x -= 1;
			// Back ease-out: with u = t - 1, x = u²((tension + 1)u + tension) + 1 goes from 0 to 1
			// and rises above 1 in between; with tension 1 at t = 0.75, u = -0.25 gives 1.03125.
			x = x * x * ((tension + 1) * x + tension) + 1;
			Vector2 newTargetPosition = Vector2.Lerp(startPosition, targetPosition, x);
			inventoryitem.anchoredPosition = new Vector2(newTargetPosition.x, newTargetPosition.y);
			yield return 0;
		}
	}

	IEnumerator PanOutBountyBoard() {
		float lerpTimer = 0;
		float lerpTime = 2f;
		float startPosition = bountyBoard.GetComponent<RectTransform>().localPosition.y;

		float tension = 2.5f;
		float factor = 0.3f;

		RectTransform bountyBoardRect = bountyBoard.GetComponent<RectTransform>();

		while (lerpTimer < lerpTime) {
			lerpTimer += Time.deltaTime * 1f;
			float perc = lerpTimer / lerpTime;
			float x = lerpTimer / lerpTime;
			x -= 1;
			x = x * x * ((tension + 1) * x + tension) + 1;
			// Elastic ease-out: 2^(-10t)·sin((t - factor/4)·2π/factor) + 1 starts at 0 (sin(-π/2)
			// = -1) and swings around 1 with shrinking swings, so the board bounces about y = 430
			// before it settles.
			perc = Mathf.Pow(2, -10 * perc) * Mathf.Sin((perc - factor / 4) * (2 * Mathf.PI) / factor) + 1;
			float targetPosition = LerpUnclamped(startPosition, 430f, perc);
			bountyBoardRect.localPosition = new Vector2(bountyBoardRect.localPosition.x, targetPosition);
			yield return 0;
		}
	}

	/// <summary>
	/// Slides the continue board horizontally to x = 800 over 1 s, with a mild back-ease overshoot.
	/// </summary>
	IEnumerator PanOutContinueButton() {
		float lerpTimer = 0;
		float lerpTime = 1;
		float startPosition = bountyContinueBoard.GetComponent<RectTransform>().localPosition.x;

		float tension = 0.5f;

		RectTransform bountyBoardRect = bountyContinueBoard.GetComponent<RectTransform>();

		while (lerpTimer < lerpTime) {
			lerpTimer += Time.deltaTime * 1f;
			float x = lerpTimer / lerpTime;
			x -= 1;
			x = x * x * ((tension + 1) * x + tension) + 1;
			float targetPosition = LerpUnclamped(startPosition, 800, x);
			bountyBoardRect.localPosition = new Vector2(targetPosition, bountyBoardRect.localPosition.y);
			yield return 0;
		}
	}

	/// <summary>
	/// Drops the completed-bounty board to y = -100 over 2 s.
	/// </summary>
	IEnumerator PanOutBountyCompleteBoard() {
		float lerpTimer = 0;
		float lerpTime = 2f;
		float startPosition = bountyCompleteBoard.GetComponent<RectTransform>().localPosition.y;

		float tension = 1f;

		RectTransform bountyBoardRect = bountyCompleteBoard.GetComponent<RectTransform>();
		
		while (lerpTimer < lerpTime) {
			lerpTimer += Time.deltaTime * 1f;
			float perc = lerpTimer / lerpTime;
			float x = lerpTimer / lerpTime;
			x -= 1;
			x = x * x * ((tension + 1) * x + tension) + 1;
			float targetPosition = LerpUnclamped(startPosition, -100, x);
			bountyBoardRect.localPosition = new Vector2(bountyBoardRect.localPosition.x, targetPosition);
			yield return 0;
		}
	}

	/// <summary>
	/// Slides a score row to targetStretch on x over 0.75 s, then fades in its number over 0.5 s.
	/// </summary>
	IEnumerator PanOut(GameObject pan, float targetStretch, GameObject scoreNumber) {
		float lerpTimer = 0;
		float lerpTime = 0.75f;
		float factor = 0.4f;
		float startPosition = pan.transform.localPosition.x;
		float tension = 2.5f;
		while (lerpTimer < lerpTime) {
			lerpTimer += Time.deltaTime * 1f;
			float perc = lerpTimer / lerpTime;
			float x = lerpTimer / lerpTime;
			x -= 1;
			x = x * x * ((tension + 1) * x + tension) + 1;
			float targetPosition = LerpUnclamped(startPosition, targetStretch, x);
			pan.transform.localPosition = new Vector2(targetPosition, pan.transform.localPosition.y);
			yield return 0;	
		}
		scoreNumber.SetActive(true);
		StartCoroutine(FadeInText(scoreNumber.GetComponent<Text>(), 0.5f));
	}

	IEnumerator FadeInText(Text text, float lerpTime) {
		float lerpTimer = 0;
		float factor = 1f;

		while (lerpTimer < lerpTime) {
			lerpTimer += Time.deltaTime * 1f;
			float x = lerpTimer / lerpTime;
			if (factor == 1f) {
				x=1-(1-x)*(1-x);
			}
			else {
				x = 1 - Mathf.Pow(1 - x, 2 * factor);
			}
			float tagetColorAlpha = LerpUnclamped(0, 1, x);
			// Sets the text to white with rising alpha, replacing any other text color.
			text.color = new Color(1, 1, 1, tagetColorAlpha);
			yield return 0;	
		}
	}

	float SmoothStepUnclamped(float from, float to, float value) {
		value = value * value * (3.0f - 2.0f * value);
		return (1.0f - value) * from + value * to;
	}

	/// <summary>
	/// Zooms the orthographic camera from its current size to 50 over 4 s, eased as 1 - (1 - t)^3.
	/// </summary>
	IEnumerator CameraPan() {
		if (Application.loadedLevelName == "Tutorial") {
			yield break;
		}
		float lerpTimer = 0;
		float lerpTime = 4f;
		float factor = 1.5f;

		float currentSize = mainCamera.orthographicSize;

		while (lerpTimer < lerpTime) {
			lerpTimer += Time.deltaTime * 1f;
			float x = lerpTimer / lerpTime;
			if (factor == 1f) {
				x=1-(1-x)*(1-x);
			}
			else {
				x = 1 - Mathf.Pow(1 - x, 2 * factor);
			}
			float targetSize = LerpUnclamped(currentSize, 50, x);
			mainCamera.orthographicSize = targetSize;
			yield return 0;	
		}
	}

	IEnumerator FadeToBlack() {
		if (Application.loadedLevelName == "Tutorial") {
			yield break;
		}
		// Each frame moves the overlay color toward black by fadeSpeed/5 × deltaTime while its
		// alpha stays above 0.2.
		while (GetComponent<GUITexture>().color.a > 0.2f) {
			GetComponent<GUITexture>().color = Color.Lerp(GetComponent<GUITexture>().color, Color.black, fadeSpeed /5 * Time.deltaTime);
			yield return 0;
		}
	}

	/// <summary>
	/// Live sum of five categories; leaves out the speed bonus, which is added only on the score
	/// screen.
	/// </summary>
	public static float GetScore() {
		if (Application.loadedLevelName == "Tutorial") {
			return 0;
		}
		return instance.curZonesClearedBonus+
			instance.curChestsOpenedBonus+
				instance.curElitesKilledBonus+
					instance.bossKilledBonus+
						instance.curEnemiesKilledBonus;
	}

	/// <summary>
	/// The first hit caps the bonus at 1.5, each hit takes 1% of damage, and any value below 1
	/// becomes 0, after which calls do nothing; from 2, damage 30 gives 1.2, and another 30 gives
	/// 0.
	/// </summary>
	public static void AdjustHealthBonus(float damage) {
		if (Application.loadedLevelName == "Tutorial") {
			return;
		}
		if (instance.curHealthBonus > 0) {
			if (instance.curHealthBonus > 1.5) {
				instance.curHealthBonus = 1.5f;
			}
			instance.curHealthBonus -= damage * 0.01f;
			if (instance.curHealthBonus < 1f) {
				instance.curHealthBonus = 0;
			}
		}
	}

	public static void AdjustZonesClearedBonus() {
		if (Application.loadedLevelName == "Tutorial") {
			return;
		}
		instance.curZonesClearedBonus += instance.zoneClearedBonusAmt;
	}

	public static void AdjustChestsOpenedBonus() {
		if (Application.loadedLevelName == "Tutorial") {
			return;
		}
		instance.curChestsOpenedBonus += instance.chestOpenedBonusAmt;
	}
	/// <summary>
	/// Weight scales the base amount: with 150, weight 2 adds 300.
	/// </summary>
	public static void AdjustEnemiesKilledBonus(float weight) {
		if (Application.loadedLevelName == "Tutorial") {
			return;
		}
		instance.curEnemiesKilledBonus += instance.enemyKilledBonusAmt * weight;
	}
	public static void AdjustElitesKilledBonus(float weight) {
		if (Application.loadedLevelName == "Tutorial") {
			return;
		}
		instance.curElitesKilledBonus += instance.elitesKilledBonusAmt * weight;
	}
	/// <summary>
	/// Adds weight directly, with no base amount.
	/// </summary>
	public static void AdjustBossBonus(float weight) {
		if (Application.loadedLevelName == "Tutorial") {
			return;
		}
		instance.bossKilledBonus += weight;
	}
}
