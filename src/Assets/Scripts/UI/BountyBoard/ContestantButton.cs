/*
 * Slides a shared bounty-history panel beside a contestant portrait on hover and out again on
 * exit, filling it with that contestant's conquered bounties. Start finds the panel, clears the
 * static cache of conquered levels and starts GetContestantName. After 0.1 s that reads the name
 * and, if the cache is empty, rebuilds it from the board's conquered nodes. LerpIn lists the
 * contestant's bounties that match the cache. The static isLerping flag is shared by all displays
 * and decides whether a hover first stops the opposite slide.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ContestantDisplay : MonoBehaviour {
    private string conquererName;
    private static bool isLerping = false;
    private RectTransform historyRect;
    private Text historyText;
    private Vector3 startPos;
    private Vector3 endPos;
    private float lerpTime = 0.6f;

    private static List<LevelData> conqueredNodesLevelData;
    private string[] sfx = new string[] { "UI/Panels/PortraitIn" };

    void Start () {
        historyRect = GameObject.Find("BountyHistory").GetComponent<RectTransform>();
        historyText = historyRect.GetComponentInChildren<Text>();
        StartCoroutine("GetContestantName");

        if (conqueredNodesLevelData != null)
        {
            conqueredNodesLevelData.Clear();
            conqueredNodesLevelData = null;
        }
        AudioManager.Generate(this.gameObject, sfx, true);// genrerate a new audio manager
    }
	
	void Update () {
	
	}
    IEnumerator LerpIn()
    {
        isLerping = true;
        historyText.text = "BOUNTY HISTORY:\n";


        int len = Contestant.list.Count;
        for (int i = 0; i < len; i++)
        {
            if (Contestant.list[i].name == conquererName)
            {
                bool done = false;
                int bountyCount = Contestant.list[i].conqueredBounties.Length;
                // Index 0 of conqueredBounties is skipped, and a null entry ends the scan.
                for (int j = 1; j < bountyCount; j++)
                {
                    int conqueredCount = conqueredNodesLevelData.Count;
                    for (int k = 0; k < conqueredCount; k++)
                    {
                        if (Contestant.list[i].conqueredBounties[j] == null) { done = true; break; }
                        // An entry is listed, numbered by its index j, when its points and
                        // conquerer name match a conquered node on the board; it is appended once
                        // per matching node.
                        if (Contestant.list[i].conqueredBounties[j].totalBountyPointsAwarded == conqueredNodesLevelData[k].totalBountyPointsAwarded && Contestant.list[i].conqueredBounties[j].conquererName == conqueredNodesLevelData[k].conquererName)
                        {
                            historyText.text += j + ". " + Contestant.list[i].conqueredBounties[j].bossName + " - " + Contestant.list[i].conqueredBounties[j].totalBountyPointsAwarded + "\n";

                        }
                    }
                    if (done) break;

                }
                break;
            }
        }

        float factor = 1f;
        float elapsedTime = 0f;
        // The slide runs 600 units right from x -20, at the portrait's height plus 125.
        startPos = new Vector3(-20f, GetComponent<RectTransform>().localPosition.y + 125);
        endPos = startPos + (Vector3.right * 600f);

        while (elapsedTime < lerpTime)
        {
            float perc = elapsedTime / lerpTime;
            if (factor == 1)
            {
                // Ease-out: perc 0.5 becomes 1 - 0.25 = 0.75, so the panel moves fast at first
                // then slows.
                perc = 1f - (1f - perc) * (1f - perc);
            }
            else
            {
                perc = 1f - Mathf.Pow(1f - perc, 2f * factor);
            }
            historyRect.localPosition = Vector3.Lerp(startPos, endPos, perc);
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        // Snaps to the end, since the last frame stops short of perc 1.
        historyRect.localPosition = endPos;
        isLerping = false;
        yield break;
    }

    IEnumerator LerpOut()
    {
        isLerping = true;
        float factor = 1f;
        float elapsedTime = 0f;
        startPos = historyRect.GetComponent<RectTransform>().localPosition;
        // Slides back from the current spot to LerpIn's start, so an interrupted slide-in reverses
        // from where it stopped.
        endPos = new Vector3(-20f, GetComponent<RectTransform>().localPosition.y + 125);

        while (elapsedTime < lerpTime)
        {
            float perc = elapsedTime / lerpTime;
            if (factor == 1)
            {
                perc = 1f - (1f - perc) * (1f - perc);
            }
            else
            {
                perc = 1f - Mathf.Pow(1f - perc, 2f * factor);
            }
            historyRect.localPosition = Vector3.Lerp(startPos, endPos, perc);
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        historyRect.localPosition = endPos;
        isLerping = false;
        yield break;
    }

    IEnumerator GetContestantName()
    {
        yield return new WaitForSeconds(0.1f);
        // The contestant name is taken from the last child's name.
        conquererName = transform.GetChild(transform.childCount - 1).name;
        // Moving the panel first among its siblings makes it draw behind them.
        historyRect.SetAsFirstSibling();

        if (conqueredNodesLevelData == null)
        {
            conqueredNodesLevelData = new List<LevelData>();
            BountyNode[] nodes = GameObject.FindObjectsOfType<BountyNode>();
            for (int i = 0; i < nodes.Length; i++)
            {
                if (nodes[i].levelData.hasBeenConquered)
                {
                    conqueredNodesLevelData.Add(nodes[i].levelData);
                }
            }
        }
    }
    public void OnPointerEnter()
    {
        if (isLerping)
        {
            // Coroutines are started by name so StopCoroutine with the same string can stop them.
            StopCoroutine("LerpOut");
            StartCoroutine("LerpIn");
        }
        else
        {
            StartCoroutine("LerpIn");
        }
        AudioManager.Play(this.gameObject, "UI/Panels/PortraitIn");
    }

    public void OnPointerExit()
    {
        if (isLerping)
        {
            StopCoroutine("LerpIn");
            StartCoroutine("LerpOut");
        }
        else
        {
            StartCoroutine("LerpOut");
        }
        AudioManager.Play(this.gameObject, "UI/Panels/PortraitIn");
    }
    
}
