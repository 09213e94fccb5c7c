/*
 * Backs the stats panel shown for a bounty node. While the shared bounty board is closed and not
 * moving, it pins the panel at stickHere each frame. While the board is open, it forwards clicks
 * and hover events to its node and slightly enlarges the panel. SetBossPreview picks a preview
 * camera by id and shows only the child whose name matches the boss.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BountyStats : MonoBehaviour {

    [HideInInspector]
    public GameObject bountyNode;
    [HideInInspector]
    public Color color;
    [HideInInspector]
    public bool canDo;
    [HideInInspector]
    private static BountyBoard bountyBoard;
    [HideInInspector]
    public Vector3 stickHere;


    [HideInInspector]
    public int id = -1;

    private string[] sfx = new string[] { "UI/Click/ClickHover" };

    void Start () {
        canDo = true;
        if(bountyBoard == null)
        {
            bountyBoard = GameObject.Find("BountyBoard").GetComponent<BountyBoard>();
        }

        AudioManager.Generate(this.gameObject, sfx, true);
    }

    void Update () {
        // A zero stickHere means no position has been set, so the panel is left where it is.
        if (stickHere != Vector3.zero && !bountyBoard.isLerping && !bountyBoard.isOpen)
        {
            GetComponent<RectTransform>().position = stickHere;
        }
	}

    public void OnClick () {
        
        PointerEventData ped = new PointerEventData(EventSystem.current);
        ExecuteEvents.Execute(bountyNode, ped, ExecuteEvents.pointerClickHandler);
    }

    public void OnPointerEnter()
    {
        if (canDo && bountyBoard.isOpen)
        {
            // canDo is cleared during the forward so the node's handler can tell the event came
            // from this panel and not send one back.
            canDo = false;
            PointerEventData ped = new PointerEventData(EventSystem.current);
            ExecuteEvents.Execute(bountyNode, ped, ExecuteEvents.pointerEnterHandler);
            transform.parent.GetComponent<RectTransform>().localScale = new Vector3(1.025f, 1.025f, 1f);
            GetComponent<Outline>().enabled = true;
            canDo = true;
            AudioManager.Play(this.gameObject, "UI/Click/ClickHover");// to play the audio
        }
    }

    public void OnPointerExit()
    {
        if (canDo && bountyBoard.isOpen)
        {
            canDo = false;
            PointerEventData ped = new PointerEventData(EventSystem.current);
            ExecuteEvents.Execute(bountyNode, ped, ExecuteEvents.pointerExitHandler);
            transform.parent.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            GetComponent<Outline>().enabled = false;
            canDo = true;
        }
    }

    public void SetBossPreview(string bossName)
    {

        GameObject camera;
        // An id of -1, the default, selects the conquered preview camera; any other id appends to
        // the name, so 2 finds BossPreviewCamera2.
        if (id > -1)
        {
            camera = GameObject.Find("BossPreviewCamera" + id);
        }
        else
        {
            camera = GameObject.Find("BossPreviewCameraConquered");
        }

        int childs = camera.transform.childCount;
        for (int i = 0; i < childs; i++)
        {
            // Only a child whose name matches is active; if none matches, all are hidden.
            if (camera.transform.GetChild(i).name != bossName)  camera.transform.GetChild(i).gameObject.SetActive(false);
            else camera.transform.GetChild(i).gameObject.SetActive(true);
        }

    }
}
