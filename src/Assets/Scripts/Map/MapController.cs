/*
 * Builds the map screen's bounty nodes and the matching bounty stats panel. Awake sets up the
 * per-level biome spawn percentages, forcing some levels to all-crystal in demo mode. Start
 * redraws bounties carried over in Global, registers the percentage arrays in stats, then rolls
 * new bounties, fills the BountyList frames and pairs each unconquered node with its frame by
 * index. The order matters: GetBountyLevel reads stats, so stats must be filled before new
 * bounties are rolled, and bountyQueue must hold the final unconquered set before the panel and
 * pairing code read it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class MapController : MonoBehaviour
{
	public GameObject bountyNode;
	/// <summary>
	/// Unconquered bounties in creation order; once it is full, adding a new bounty first dequeues
	/// the oldest and destroys its node.
	/// </summary>
	public Queue<LevelData> bountyQueue;
	public int minNewBounties = 2;
	public int maxNewBounties = 3;
	public int maxTotalBounties = 4;
	/// <summary>
	/// Nodes sit on a ring of radius spacing * level + initialSpacing, so with the defaults a level
	/// 2 node is 150 units from the centre.
	/// </summary>
	public float initialSpacing = 50;
	public float spacing = 50;
	public float spacingOffset = 50;
	/// <summary>
	/// Minimum world-space distance between any two nodes, checked by CheckIfNodeIsSpaced.
	/// </summary>
	public float interNodeSpacing = 15;
	public Color TropicalColor;
	public Color CrystalColor;
	public Color DesertColor;
	public Color NetherColor;
	public Color TropicalColorHighlighted;
	public Color CrystalColorHighlighted;
	public Color DessertColorHighlighted;
	public Color NetherColorHighlighted;

	/// <summary>
	/// Maps each biome to its percentage array, indexed by level - 1.
	/// </summary>
	Dictionary<BiomeType, int[]> stats;
	Transform center;
	DialogController dialog;

	// For each level, we establish percentages for biome spawn rates. These arrays are parallel.
	int[] tropicalSpawnPercs = {90,79,10,1,0,0,0,0};
	/// <summary>
	/// Column i is level i + 1, and each column should total 100; level 1 gives 90 + 10 + 0 + 0.
	/// </summary>
	int[] crystalSpawnPercs  = {10,19,85,74,10,2,0,0};
	int[] dessertSpawnPercs  = {0,2,5,24,85,75,20,0};
	int[] netherSpawnPercs   = {0,0,0,1,5,23,80,100};

	void Awake()
	{
		// Global state is reset only when entering level 1, so later levels keep their carried
		// bounties and scores.
		if(Global.currentLevel == 1)
		{
			Global.Init();
		}

		// Indexing with currentLevel - 1 needs currentLevel between 1 and 8, or the array access
		// throws.
		if(Global.isDemo)
		{
			// Should the player be starting a normal game, change the vars to properly show it.
			tropicalSpawnPercs[Global.currentLevel-1] = 0;
			crystalSpawnPercs [Global.currentLevel-1] = 100;
			dessertSpawnPercs [Global.currentLevel-1] = 0;
			netherSpawnPercs  [Global.currentLevel-1] = 0;

			// Force the game to behave. We'll create a different version if we want demos to pass each level onto the next.
			tropicalSpawnPercs[0] = 0;
			crystalSpawnPercs [0] = 100;
			dessertSpawnPercs [0] = 0;
			netherSpawnPercs  [0] = 0;

			tropicalSpawnPercs[2] = 0;
			crystalSpawnPercs [2] = 100;
			dessertSpawnPercs [2] = 0;
			netherSpawnPercs  [2] = 0;
		}
		else
		{
			// GameObject.Find only returns active objects, so the demo-over screen must start
			// active in the scene.
			GameObject.Find("DemoOverScreen").SetActive(false);
		}
	}

	void Start()
	{
		CloneBountyPreviewCamera();

		bountyQueue = new Queue<LevelData>();

		LevelData		nodeLevelData;

		// Bounties saved in Global are redrawn only below level 3, and each reuses its saved
		// MapNodePos.
		if(Global.currentLevel < 3) // HARDCODE, because current version is only 3 levels.
		{
			while(Global.bountyQueue.Count > 0)
			{
				nodeLevelData = Global.bountyQueue.Dequeue();
				CreateAndDrawBountyNode(nodeLevelData, Global.currentLevel);
			}
		}

		stats = new Dictionary<BiomeType, int[]>();

		// Conquered bounties are drawn but not enqueued, because CreateAndDrawBountyNode skips
		// conquered data.
		while( Global.conqueredBountyQueue.Count > 0 )
		{
			nodeLevelData = Global.conqueredBountyQueue.Dequeue();
			CreateAndDrawBountyNode(nodeLevelData, Global.currentLevel);
		}

		// Add percentages of bounties for each level.
		stats.Add(BiomeType.Tropical, tropicalSpawnPercs);
		stats.Add(BiomeType.Crystal, crystalSpawnPercs);
		stats.Add(BiomeType.Desert, dessertSpawnPercs);
		stats.Add(BiomeType.Nether, netherSpawnPercs);

		VerifyStats(); // Make sure our percentages are correct.

		CreateAndDrawBountyNodes(Global.currentLevel); // Create bounty nodes for next level.
		DrawBountyStatsList(); // Create stats preview under Bounties title.
		MatchNodesWithStats(); // Link node in map, with particular stats box under Bounties label.

		dialog = GameObject.Find("Dialog").GetComponent<DialogController>();

		GameObject.Find("DropSpace").SetActive(false);

		// Needs at least four entries in Contestant.list.
		GameObject.Find("Actor0").name = Contestant.list[0].name;
		GameObject.Find("Actor1").name = Contestant.list[1].name;
		GameObject.Find("Actor2").name = Contestant.list[2].name;
		GameObject.Find("Actor3").name = Contestant.list[3].name;

		SortContestantScores(); // With new bounties conquered, create rankings.

		StartCoroutine("StartDialog");
		StartCoroutine("BeginLevel");
	}


	void CloneBountyPreviewCamera()
	{
		Vector3 pos;
		GameObject newCamera;
		GameObject original = GameObject.Find("BossPreviewCamera0");
		// Makes four clones, 250 units apart to the left. Clones 1 to 3 render to the numbered
		// textures and the fourth renders to the conquered texture.
		for(int i = 1; i < 5; i++ )
		{
			pos = original.transform.position + Vector3.left * 250 * i;
			newCamera = Instantiate(original, pos, Quaternion.identity) as GameObject;
			if(i<4)
			{
				newCamera.name = "BossPreviewCamera" + i;
				newCamera.GetComponent<Camera>().targetTexture = Resources.Load("RenderTextures/BossPreviewRT" + i )as RenderTexture;
			}
			else
			{
				newCamera.name = "BossPreviewCameraConquered";
				newCamera.GetComponent<Camera>().targetTexture = Resources.Load("RenderTextures/BossPreviewRTConquered" )as RenderTexture;
			}
		}
	}

	void Update()
	{
	}

	IEnumerator StartDialog()
	{
		yield return new WaitForSeconds(2);
		if(Global.currentLevel >= 1)
			dialog.DialogueSelection(Global.currentLevel);
	}

	/// <summary>
	/// Polls every 0.01 s by starting a fresh copy of itself until Loader.hasStarted is true.
	/// </summary>
	IEnumerator BeginLevel()
	{
		yield return new WaitForSeconds(0.01f);

		if(Loader.hasStarted)
		{
			Global.BeginLevel();
		}
		else
		{
			StartCoroutine("BeginLevel");
		}
	}

	/// <summary>
	/// Sums each level's four percentages and logs any level whose total is not 100. The loop uses
	/// the Tropical array's length for all four.
	/// </summary>
	void VerifyStats()
	{
		int sum = 0;
		for(int i = 0; i < stats[BiomeType.Tropical].Length; i++)
		{
			sum += stats[BiomeType.Tropical][i];
			sum += stats[BiomeType.Crystal][i];
			sum += stats[BiomeType.Desert][i];
			sum += stats[BiomeType.Nether][i];
			if(sum != 100)
			{
				Debug.LogError("Percentage chances for level " + (i+1) + " do not add up to 100%.");
			}
			sum = 0;
		}
	}

	/// <summary>
	/// Each new bounty evicts the oldest queued one once the cap is reached. With 4 queued and 3
	/// new, three old nodes go and the queue stays at 4.
	/// </summary>
	void CreateAndDrawBountyNodes(int level)
	{
		List<LevelData> newBounties = GetBountyLevels(level);

		for(int i = 0; i < newBounties.Count; i++)
		{
			if(bountyQueue.Count >= maxTotalBounties)
			{
				LevelData temp = bountyQueue.Dequeue();
				DestroyNode(temp);
			}

			GameObject BountyNode = CreateAndDrawBountyNode(newBounties[i], level);	
		}
	}

	/// <summary>
	/// Frame i shows bountyQueue entry i, and frames beyond the queue's length are hidden.
	/// </summary>
	void DrawBountyStatsList()
	{
		List<LevelData> list = bountyQueue.ToList();
		Transform bountyList = GameObject.Find ("BountyList").transform;

		Transform element;
		BountyStats bountyStats;
		Color monochromePreviewColor;
		string boss;

		int childCount = bountyList.childCount;
		for(int i = 0; i < childCount; i++)
		{
			element = bountyList.GetChild(i);
			if(i > list.Count-1)
			{
				element.gameObject.SetActive(false);
				continue;
			}

			switch(list[i].biomeType)
			{
			case BiomeType.Tropical:
				monochromePreviewColor = TropicalColor;
				break;
			case BiomeType.Crystal:
				monochromePreviewColor = CrystalColor;
				break;
			case BiomeType.Desert:
				monochromePreviewColor = DesertColor;
				break;
			case BiomeType.Nether:
				monochromePreviewColor = NetherColor;
				break;
			default:
				monochromePreviewColor = Color.white;
				break;
			}

			element = element.FindChild("Frame"); // FindChild denotes direct child.
			bountyStats = element.GetComponent<BountyStats>(); // Child script is what holds instantiatin values like color.
			bountyStats.id = i;
			bountyStats.gameObject.name = "Frame" + i;
			bountyStats.color = monochromePreviewColor;
			element.FindChild("Reward").GetComponent<Text>().text = "Bounty\n" + list[i].rewardAmount;
			element.FindChild("Biome").GetComponent<Text>().text = list[i].biomeType.ToString().SplitCamelCase();

			// The boss name is split at capitals, then underscores become spaces.
			boss = list[i].bossName.ToString().SplitCamelCase().Replace("_", " ");
			element.FindChild("Boss").GetComponent<Text>().text = boss;

			element.FindChild("DiffMods").GetComponent<Text>().text = list[i].GetDiffMods();
			bountyStats.SetBossPreview(boss);
			element.FindChild("DifficultyLevel").GetComponent<Text>().text = list[i].difficultyLevel.ToString();
		}
	}

	/// <summary>
	/// Pairs nodes and frames by index, so the i-th unconquered node must correspond to bountyQueue
	/// entry i.
	/// </summary>
	void MatchNodesWithStats()
	{
		List<BountyNode> nodes = transform.parent.GetComponentsInChildren<BountyNode>().ToList();
		List<BountyNode> unconqueredNodes = new List<BountyNode>();
		for(int i = 0; i < nodes.Count; i++)
		{
			if(!nodes[i].levelData.hasBeenConquered)
				unconqueredNodes.Add(nodes[i]);
		}

		// Destroy is deferred to the end of the frame, so nodes evicted during Start are still
		// found here. They are the oldest, earliest siblings, so trimming from the front drops
		// them.
		while(unconqueredNodes.Count > maxTotalBounties)
		{
			unconqueredNodes.RemoveAt(0);
		}
		 
		Transform bountyList = GameObject.Find ("BountyList").transform;

		GameObject temp;
		for(int i = 0; i < bountyQueue.Count; i++)
		{
			temp = bountyList.GetChild(i).GetComponentInChildren<BountyStats>().gameObject;
			unconqueredNodes[i].bountyStats  = temp.GetComponent<BountyStats>();
			temp.GetComponent<BountyStats>().bountyNode = unconqueredNodes[i].gameObject;
		}
	}

	/// <summary>
	/// Fills each row with place, portrait, name and score in Contestant.list's existing order. The
	/// last child of ContestantList is left untouched.
	/// </summary>
	void SortContestantScores()
	{
		Transform contestantList = GameObject.Find ("ContestantList").transform;

		Transform element;

		int childCount = contestantList.childCount-1;
		for(int i = 0; i < childCount; i++)
		{
			element = contestantList.GetChild(i);
			element.Find("Place").GetComponent<Text>().text = (i+1).ToString();
			element.Find("PortraitMask").Find("Portrait").GetComponent<Image>().sprite = Contestant.list[i].sprite;
			element.Find("Name").GetComponent<Text>().text = Contestant.list[i].name.ToString();
			element.Find("Score").GetComponent<Text>().text = ((int)Contestant.list[i].totalScore).ToString();
		}
	}

	// When the player conquers a previously conquered level (off-stream bounty), we build a new bounty of same level.
	public LevelData GenerateConqueredNode()
	{
		// Reads levelData back from the node so the caller gets the MapNodePos that placement
		// recorded.
		LevelData newLevelData = GetBountyLevel(Global.currentLevel);
		GameObject newBountyNode = CreateAndDrawBountyNode(newLevelData, Global.currentLevel);
		newLevelData = newBountyNode.GetComponent<BountyNode>().levelData;
		return newLevelData;
	}

	List<LevelData> GetBountyLevels(int levelID)
	{
		List<LevelData> newBounties = new List<LevelData>();

		// Random.Range's int maximum is exclusive, hence the + 1; the defaults yield 2 or 3.
		int newLevels = Random.Range(minNewBounties, maxNewBounties+1);

		LevelData newBounty;
		for(int i = 0; i < newLevels; i++)
		{
			newBounty = GetBountyLevel(levelID);
			newBounties.Add(newBounty);
		}

		return newBounties;
	}

	/// <summary>
	/// Picks a biome by weighted roll using the level's column of percentages. For level 2 the
	/// sorted weights are 0, 2, 19, 79, so a roll of 1-2 gives Desert, 3-21 gives Crystal and
	/// 22-100 gives Tropical. If the column totals under 100 and the roll exceeds it, the default
	/// LevelData is returned.
	/// </summary>
	LevelData GetBountyLevel(int level)
	{
		Dictionary<BiomeType, int> composite = new Dictionary<BiomeType, int>();

		LevelData newBounty = new LevelData();

		// From here level is zero-based, both for indexing stats and for the LevelData
		// constructor.
		level--;
		foreach(KeyValuePair<BiomeType, int[]> kvp in stats)
		{
			composite.Add(kvp.Key, kvp.Value[level]);
		}
		var sorted = composite.OrderBy(item => item.Value).ToList(); // Samples may not be sorted.

		int offset = 0;
		int randomPercentage = Random.Range(1,101);
		// The bound of 4 matches the four biomes registered in stats.
		for(int i = 0; i < 4; i++)
		{
			if(randomPercentage <= sorted[i].Value + offset)
			{
				newBounty = new LevelData(level, sorted[i].Key);
				break;
			}
			offset += sorted[i].Value; 
		}

		return newBounty;
	}

	GameObject CreateAndDrawBountyNode(LevelData levelData, int level)
	{
		GameObject newBountyNode = Instantiate(bountyNode, Vector3.zero, Quaternion.identity) as GameObject;
		newBountyNode.GetComponent<BountyNode>().levelData = levelData;

		if(!levelData.hasBeenConquered)
			bountyQueue.Enqueue(levelData);

		Color monochromePreviewColor = new Color();
		switch(levelData.biomeType)
		{
		case BiomeType.Tropical:
			monochromePreviewColor = TropicalColor;
			break;
		case BiomeType.Crystal:
			monochromePreviewColor = CrystalColor;
			break;
		case BiomeType.Desert:
			monochromePreviewColor = DesertColor;
			break;
		case BiomeType.Nether:
			monochromePreviewColor = NetherColor;
			break;
		default:
			Debug.LogError("Update this function to include biome: " + levelData); // Useful for testing new biomes?
			break;
		}

		RectTransform rectTransform = newBountyNode.GetComponent<RectTransform>();

		// This will only have glowing OUTLINE aka 'button'. Change outline color to change rarity.
		newBountyNode.transform.GetChild(1).GetComponent<Image>().color = Color.gray;

		// Set anchors to center.
		rectTransform.anchorMin = new Vector2(0.5f, 0.5f); 
		rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
		rectTransform.localScale = Vector2.one;

		int totalTries = 10000; // Maximum quanitity of checks we'll do before quitting. There may be other more effecient errors.
		
		float angle; // We'll use a random angle between 0 and 360 to randomize our cartesian coordinates.
		Vector2 XYCoords;
		bool spaced;

		// A zero MapNodePos means the bounty has never been placed, so it gets a random spot;
		// otherwise it returns to its saved spot.
		if(levelData.MapNodePos == Vector3.zero)
		{
			do
			{
				// Passing false to SetParent keeps local values, so re-parenting under this
				// transform makes localPosition count from the map centre.
				newBountyNode.transform.SetParent(null, false); // Resets position to worldspace native instead of 'pinned'.
				angle = Random.Range(0, (2 * Mathf.PI));
				XYCoords = new Vector2(Mathf.Sin(angle), Mathf.Cos(angle));
				XYCoords *= (spacing * level + initialSpacing);
				rectTransform.localPosition = XYCoords;
				newBountyNode.transform.SetParent(transform, false);

				spaced = CheckIfNodeIsSpaced(newBountyNode);

				totalTries--;
			} while (!spaced && totalTries > 0);

			// Once the try budget reaches zero, the node stays at its last tried spot and an error
			// is logged.
			if(totalTries == 0)
			{
				Debug.LogError("Change parameters to enable possible spawning locations.");
			}
		}
		else
		{
			XYCoords = levelData.MapNodePos; // Create a node in the position where a node was previously made.
			rectTransform.localPosition = XYCoords;
		}

		newBountyNode.transform.SetParent(transform, false);

		// Udpate level data in Global to save for it.
		newBountyNode.GetComponent<BountyNode>().levelData.MapNodePos = XYCoords;

		newBountyNode.GetComponent<BountyNode>().Glow();

		return newBountyNode;
	}

	/// <summary>
	/// Compares world positions against every BountyNode under the parent, conquered ones included,
	/// and skips the candidate itself.
	/// </summary>
	bool CheckIfNodeIsSpaced(GameObject temp)
	{
		BountyNode[] currentNodes = transform.parent.GetComponentsInChildren<BountyNode>();

		float distance;
		Vector3 point1, point2;

		for(int i = 0; i < currentNodes.Length; i++)
		{
			if(!currentNodes[i].gameObject.Equals(temp))
			{
				point1 = temp.GetComponent<RectTransform>().position;
				point2 = currentNodes[i].gameObject.GetComponent<RectTransform>().position;

				distance = Vector3.Distance(point1, point2);

				if(distance < interNodeSpacing)
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Destroys only the first node whose levelData equals the argument. The object disappears at
	/// the end of the frame.
	/// </summary>
	void DestroyNode(LevelData levelData)
	{
		BountyNode[] currentNodes = transform.parent.GetComponentsInChildren<BountyNode>();
		
		for(int i = 0; i < currentNodes.Length; i++)
		{
			if(currentNodes[i].levelData.Equals(levelData))
			{
				Destroy(currentNodes[i].gameObject);
				return;
			}
		}

		return;
	}
}
