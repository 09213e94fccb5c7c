/*
 * Drives one clickable node on the bounty board. At start it styles itself from its level's biome
 * and conquered state. On hover it highlights itself and moves a stats panel beside it: the node's
 * own panel, or the shared conquered-stats panel for a taken bounty. On click it settles the whole
 * round: it re-queues every conquered level, sorts the map's bounty queue into kept, rival-taken
 * or dropped entries, gives rivals generated levels, marks this level as the player's, saves and
 * loads the biome scene. The map controller and bounty board are static fields shared by all
 * nodes, so Start must run before the handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class BountyNode : MonoBehaviour {
    //random vars	
    [HideInInspector]
    public LevelData levelData;
    [HideInInspector]
    public BountyStats bountyStats;
    /// <summary>
    /// Shared by every node and reassigned in each node's Start from the object named Map; OnClick
    /// reads its bounty queue and generated nodes.
    /// </summary>
    private static MapController map;
    /// <summary>
    /// Gate for the hover handlers, cleared while an event is forwarded to the stats panel so a
    /// handler reached during that call sees false and skips the forwarding branch.
    /// </summary>
    private bool canDo;
    public Color color;
    public Color colorHighlighted;
    public Color glowColorTropical;
    public Color glowColorCrystal;
    public Color glowColorDesert;
    public Color glowColorNether;
    /// <summary>
    /// Percent chance that another unpicked bounty stays on the board: OnClick keeps an entry when
    /// a roll from 1 to 100 is at most this, so 50 keeps about half.
    /// </summary>
    public static int chanceToRetainNode = 50;
    private string[] sfx = new string[] { "UI/Click/ClickHover" };

    public Sprite tropicalSprite;
    public Sprite crystalSprite;
    public Sprite desertSprite;
    public Sprite NetherSprite;

    private GameObject particles;
	private GameObject image;
    private Camera camera;
    [HideInInspector]
    public Vector3 screenPos;
    

    //globla static variables
    private static BountyBoard bountyBoard;

    //important vars
    private Vector3 savePos;
    /// <summary>
    /// Holds Global.currentLevel as it was when this node started; OnPointerExit only resets the
    /// conquered panel while the level has not advanced since then.
    /// </summary>
    private int clickLevel;

	void Start () {
        //initialize vars
		map = GameObject.Find("Map").GetComponent<MapController>();
		// Child order is relied on: child 0 is the glow particle object and child 1 the icon
		// image.
		particles = transform.GetChild(0).gameObject;
		image = transform.GetChild(1).gameObject;
        canDo = true;
        clickLevel = Global.currentLevel;
        
        // Colours come from the map, sprite and particle tint from this node's inspector fields; a
        // biome not listed keeps the inspector values.
        switch (levelData.biomeType)
        {
            case BiomeType.Tropical:
                color = map.TropicalColor;
                colorHighlighted = map.TropicalColorHighlighted;
                image.GetComponent<Image>().sprite = tropicalSprite;
                particles.GetComponent<ParticleSystem>().startColor = glowColorTropical;
                break;
            case BiomeType.Crystal:
                color = map.CrystalColor;
                colorHighlighted = map.CrystalColorHighlighted;
                image.GetComponent<Image>().sprite = crystalSprite;
                particles.GetComponent<ParticleSystem>().startColor = glowColorCrystal;
                break;
            case BiomeType.Desert:
                color = map.DesertColor;
                colorHighlighted = map.DessertColorHighlighted;
                image.GetComponent<Image>().sprite = desertSprite;
                particles.GetComponent<ParticleSystem>().startColor = glowColorDesert;
                break;
            case BiomeType.Nether:
                color = map.NetherColor;
                colorHighlighted = map.NetherColorHighlighted;
                image.GetComponent<Image>().sprite = NetherSprite;
                particles.GetComponent<ParticleSystem>().startColor = glowColorNether;
                break;

        }

        camera = GameObject.Find("Main Camera").GetComponent<Camera>();
        
        
        // Conquered nodes are shrunk to 0.75, darkened and stop pulsing, and their particles are
        // destroyed; the hover handlers only touch particles on their unconquered branches.
        if (levelData.hasBeenConquered)
        {
            image.GetComponent<UIFXPulse>().enabled = false;
            image.GetComponent<Outline>().enabled = false;
            image.GetComponent<RectTransform>().localScale = new Vector3(0.75f, 0.75f, 0f);
            image.GetComponent<Image>().color = new Color32(55, 55, 55, 255);
            Destroy(particles);
        }
        else
        {
            image.GetComponent<Outline>().enabled = false;
            image.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 0f);
            image.GetComponent<Image>().color = Color.gray;
            // The node's rect position is turned into a world point and the particles are
            // unparented there, so they stay at that spot rather than moving with the UI.
            screenPos = camera.ScreenToWorldPoint(GetComponent<RectTransform>().position);
            particles.transform.position = screenPos;
            particles.transform.SetParent(null);
        }



        // Only the first node to start looks the board up; later nodes reuse the static reference.
        if (bountyBoard == null){
			bountyBoard = GameObject.Find("BountyBoard").GetComponent<BountyBoard>();
		}

        AudioManager.Generate(this.gameObject, sfx, true);// genrerate a new audio manager
    }

	void Update () {

    }

	public void Glow(){
    }

    /// <summary>
    /// Picks this unconquered node as the player's bounty and ends the round. Conquered levels of
    /// all nodes are queued for display first, then the map's bounty queue is drained, then rivals
    /// without a bounty get generated ones.
    /// </summary>
    public void OnClick () {
        if (levelData.hasBeenConquered) return;//return if it has been beaten
        LevelData tempLevelData;

        //decide bounty's fate
        int randomNum = Random.Range(1, 101);
        int bountyAmount;

        //add all conquored bounties to a queue
        BountyNode[] nodeComps = GameObject.FindObjectsOfType<BountyNode>();
		for(int i = 0; i < nodeComps.Length;i++){
			if (nodeComps[i].levelData.hasBeenConquered){
				Global.conqueredBountyQueue.Enqueue(nodeComps[i].levelData);
			}
		}

        //decide fate of  all other bounties
        List<string> names = new List<string> { "Xezemoth", "Rade Lawson", "Emerald Jones" };//3 other contestants that can get a bounty

        int numOfRemainingBounties = 3;//bounties remaining to be conquered
        // Drains map.bountyQueue completely, so it is empty after this loop.
        while (map.bountyQueue.Count > 0)
        {
            //keep or nuke decision for other bounties that were not conquered
            tempLevelData = map.bountyQueue.Dequeue();
            // This node's own entry is matched by map position and skipped; it is queued last as
            // the player's conquest.
            if (tempLevelData.MapNodePos != this.levelData.MapNodePos)
            {

                randomNum = Random.Range(1, 101);
                if (randomNum <= chanceToRetainNode)
                {
                    //keep it
                    Global.bountyQueue.Enqueue(tempLevelData);
                }
                else if (numOfRemainingBounties > 0)
                {
                    //assign to one of the other contestants
                    randomNum = Random.Range(0, names.Count);
                    // A rival is picked at random and removed from the pool. The pool size and
                    // numOfRemainingBounties both start at 3 and drop together, so each rival gets
                    // at most one bounty.
                    tempLevelData.conquererName = names[randomNum];
                    names.Remove(names[randomNum]);
                    tempLevelData.hasBeenConquered = true;
                    // Integer Random.Range excludes the upper bound, so awarded points fall in
                    // 10000 to 24999.
                    bountyAmount = Random.Range(10000, 25000);
                    tempLevelData.totalBountyPointsAwarded = bountyAmount;
                    Contestant.SetContestantScore(tempLevelData.conquererName, tempLevelData);//funtion for leader board
                    Global.conqueredBountyQueue.Enqueue(tempLevelData);
                    --numOfRemainingBounties;
                }

                else
                {
                    //nuke it
                    //..... nothing, we just won't add it to either.
                }
            }
        }

        //assign randomly generate bounties to desypgned bounty boar
        for (; numOfRemainingBounties > 0; --numOfRemainingBounties)
        {
            // Rivals left without a bounty each get a freshly generated conquered level. After the
            // loop, every one of the three rivals holds exactly one conquest for this round.
            tempLevelData = map.GenerateConqueredNode();
            Global.conqueredBountyQueue.Enqueue(tempLevelData);
            randomNum = Random.Range(0, names.Count);
            tempLevelData.conquererName = names[randomNum];
            names.Remove(names[randomNum]);
            tempLevelData.hasBeenConquered = true;
            bountyAmount =  Random.Range(10000, 25000);
            tempLevelData.totalBountyPointsAwarded = bountyAmount;
            Contestant.SetContestantScore(tempLevelData.conquererName, tempLevelData);//funtion for leader board
        }



        //load next level
        levelData.hasBeenConquered = true;//mark it as conquered
        levelData.conquererName = "Old Man";//mark the contestant that conquered it (that'd be you)
        Global.conqueredBountyQueue.Enqueue(levelData);//add this to the conquered bounties queue so that the user can see it
        // The level counter is advanced before SaveGame(1) is called. It also makes clickLevel
        // differ from Global.currentLevel in every node's OnPointerExit.
        Global.currentLevel++;
        //save the game
        Global.instance.SaveGame(1);
        Global.currentLevelData = levelData;
        // The scene name is the biome name plus "Biome"; for example, Desert loads DesertBiome.
        Global.LoadLevel(Global.currentLevelData.biomeType + "Biome");
    }

	/// <summary>
	/// Unconquered nodes grow their pulse, turn white, get an outline and hide the glow, and may
	/// forward the enter to their stats panel and place it. Conquered nodes instead fill the shared
	/// conquered-stats panel from this level, place it beside the node and highlight the rival who
	/// took it.
	/// </summary>
	public void OnPointerEnter(){

        AudioManager.Play(this.gameObject, "UI/Click/ClickHover");// to play the audio

        if (canDo && !levelData.hasBeenConquered)
        {

            float endScale = image.GetComponent<UIFXPulse>().endScale;
            // The pulse grows beyond its resting size; for example, an endScale of 1.1 pulses from
            // 1.1 to 1.25.
            float pulsePlus = endScale + 0.15f;

            // bountyStats.canDo is false while the panel is forwarding its own enter event, so in
            // that case only the visuals change and nothing is sent back to it.
            if (bountyStats.canDo)
            {
                canDo = false;
                PointerEventData ped = new PointerEventData(EventSystem.current);
                ExecuteEvents.Execute(bountyStats.gameObject, ped, ExecuteEvents.pointerEnterHandler);

                image.GetComponent<UIFXPulse>().startSize = new Vector3(endScale, endScale, 0f);
                image.GetComponent<UIFXPulse>().endSize = new Vector3(pulsePlus, pulsePlus, 0f);
                image.GetComponent<Image>().color = Color.white;
                image.GetComponent<Outline>().enabled = true;
                particles.SetActive(false);
                canDo = true;
                if (!bountyBoard.isOpen && !bountyBoard.isLerping)
                {
                    RectTransform statsRect = bountyStats.transform.parent.GetComponent<RectTransform>();
                    // The panel's anchored position is saved so OnPointerExit can put it back.
                    savePos = statsRect.anchoredPosition;
                    statsRect.position = GetComponent<RectTransform>().position;
                    // The panel is placed 175 right and 50 up from the node; if that puts its
                    // anchored y above 1080 it is moved down by 325.
                    statsRect.anchoredPosition += new Vector2(175, 50);
                    if(statsRect.anchoredPosition.y > 1080)
                    {
                        statsRect.anchoredPosition += new Vector2(0, -325);
                    }
                    // stickHere makes BountyStats.Update hold the panel here every frame while the
                    // board is closed and not moving.
                    bountyStats.stickHere = statsRect.position;

                }
            }
            else
            {
                image.GetComponent<UIFXPulse>().startSize = new Vector3(endScale, endScale, 1f);
                image.GetComponent<UIFXPulse>().endSize = new Vector3(pulsePlus, pulsePlus, 1f);
                image.GetComponent<Image>().color = Color.white;
                image.GetComponent<Outline>().enabled = true;
                particles.SetActive(false);
            }
        }
        else if (levelData.hasBeenConquered) {

            // The colour falls back to white for any biome not listed.
            Transform temp = GameObject.Find("ConqueredBountyStats").transform;
            switch (levelData.biomeType)
            {
                case BiomeType.Tropical:
                    color = map.TropicalColor;
                    break;
                case BiomeType.Crystal:
                    color = map.CrystalColor;
                    break;
                case BiomeType.Desert:
                    color = map.DesertColor;
                    break;
                case BiomeType.Nether:
                    color = map.NetherColor;
                    break;
                default:
                    color = Color.white;
                    break;
            }
            temp = temp.FindChild("Frame");
            temp.GetComponent<BountyStats>().color = color;
            temp.FindChild("Reward").GetComponent<Text>().text = "Bounty\n" + levelData.rewardAmount;
            temp.FindChild("Biome").GetComponent<Text>().text = TextUtils.SplitCamelCase(levelData.biomeType.ToString());
            temp.FindChild("Boss").GetComponent<Text>().text = TextUtils.SplitCamelCase(levelData.bossName.ToString()).Replace("_", " ");
            temp.FindChild("DiffMods").GetComponent<Text>().text = levelData.GetDiffMods();

            // From here on bountyStats refers to the conquered panel for this node.
            bountyStats = temp.GetComponentInChildren<BountyStats>();

            RectTransform statsRect = bountyStats.transform.parent.GetComponent<RectTransform>();
            savePos = statsRect.anchoredPosition;
            statsRect.position = GetComponent<RectTransform>().position;
            statsRect.anchoredPosition += new Vector2(175, 50);
            // Same placement as above, but the drop by 325 happens only above an anchored y of
            // 1745.
            if(statsRect.anchoredPosition.y > 1745)
            {
                statsRect.anchoredPosition += new Vector2(0, -325);
            }
            bountyStats.stickHere = statsRect.position;




            // The rival's UI object is found by the conquerer name; its parent is enlarged,
            // outlined and moved last among its siblings so it draws on top.
            GameObject contestant = GameObject.Find(levelData.conquererName).transform.parent.gameObject;
            contestant.GetComponent<RectTransform>().localScale = new Vector3(1.1f, 1.1f, 1f);
            contestant.GetComponent<Outline>().enabled = true;
            contestant.transform.SetAsLastSibling();

            // An id of -1 makes SetBossPreview use the conquered preview camera instead of a
            // numbered one.
            bountyStats.id = -1;
            bountyStats.SetBossPreview(levelData.bossName.ToString().Replace("_", " "));

        }


    }

	/// <summary>
	/// Reverses OnPointerEnter. Unconquered nodes restore the base pulse, gray tint, hidden outline
	/// and glow, and return their panel to savePos. Conquered-panel placement and rival
	/// highlighting are undone separately.
	/// </summary>
	public void OnPointerExit(){

        if (canDo && !levelData.hasBeenConquered)
        {
            canDo = false;
            PointerEventData ped = new PointerEventData(EventSystem.current);
            ExecuteEvents.Execute(bountyStats.gameObject, ped, ExecuteEvents.pointerExitHandler);

            float endScale = image.GetComponent<UIFXPulse>().endScale;

            image.GetComponent<UIFXPulse>().startSize = new Vector3(1f, 1f, 1f);
            image.GetComponent<UIFXPulse>().endSize = new Vector3(endScale, endScale, 1f);
            image.GetComponent<Image>().color = Color.gray;
            image.GetComponent<Outline>().enabled = false;
            particles.SetActive(true);

            // stickHere is refreshed to the restored position so BountyStats.Update does not drag
            // the panel back to the node.
            if (!bountyBoard.isOpen && !bountyBoard.isLerping)
            {
                bountyStats.transform.parent.GetComponent<RectTransform>().anchoredPosition = savePos;
                bountyStats.stickHere = bountyStats.transform.parent.GetComponent<RectTransform>().position;
            }
            canDo = true;

        }else if (canDo && clickLevel == Global.currentLevel)
        {
            // While still on the level this node started in, the conquered panel returns to
            // savePos and stickHere is set to 10000,10000, which BountyStats.Update then applies,
            // parking it at a far-off point.
            GameObject temp = GameObject.Find("ConqueredBountyStats");
            bountyStats = temp.GetComponentInChildren<BountyStats>();
            bountyStats.transform.parent.GetComponent<RectTransform>().anchoredPosition = savePos;
            bountyStats.stickHere = new Vector3(10000, 10000);
        }

        // The rival highlight is undone for conquered nodes whatever canDo holds.
        if (levelData.hasBeenConquered)
        {
            GameObject contestant = GameObject.Find(levelData.conquererName).transform.parent.gameObject;
            contestant.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            contestant.GetComponent<Outline>().enabled = false;
        }
    }
}
