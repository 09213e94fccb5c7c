/*
 * Lets the player fire the front item of either belt: Q or the left bumper for belt one, E or the
 * right bumper for belt two. Using an item calls its OnUse, hides its icon, and drops it from the
 * saved items. Each later item then shifts one slot forward, both on screen and in the slot
 * hierarchy. Both belts are assumed to hold at least four entries, with a matching slot transform
 * for each.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConsumableController : MonoBehaviour 
{
	[HideInInspector]
	public PlayerController playerController;
	
	[HideInInspector]
	public Inventory inventory;
	
	[HideInInspector]
	public bool damageReductionInUse;

	// Use this for initialization
	void Start () 
	{
		playerController = MultiTags.FindWithMultiTag("Player").GetComponent<PlayerController>();
		inventory = MultiTags.FindWithMultiTag("Canvas").GetComponent<Inventory>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown("q") || CustomControls.GetButtonDown("LeftBumper"))
		{
			if(inventory.beltOne[0] != null)
			{
				inventory.beltOne[0].GetComponent<BaseConsumable>().OnUse();
				inventory.beltOne[0].GetComponent<CanvasGroup>().blocksRaycasts = false;
				inventory.beltOne[0].GetComponent<Image>().enabled = false;
				inventory.savedItems.Remove(inventory.beltOne[0]);
				// The loop must run from slot 3 downward. SetParent appends the moved item as the
				// last child, so GetChild(0) on the next slot down still returns that slot's own
				// item.
				for(int i = 3; i > 0; i--)
				{
					if(inventory.beltOne[i] != null)
					{
						inventory.beltOne[i].transform.position = inventory.beltOnePositions[(i-1)].position;
						inventory.beltOnePositions[i].GetChild(0).SetParent(inventory.beltOnePositions[(i-1)]);
					}
				}
				// Removing the front entry and appending null keeps the list at its length. For
				// example, [A, B, C, null] becomes [B, C, null, null].
				inventory.beltOne.RemoveAt(0);
				inventory.beltOne.Add(null);
				if(inventory.beltOne[0] != null)
				{
					// The new front item is drawn at 0.9 scale.
					inventory.beltOne[0].transform.localScale = new Vector3(0.9f,0.9f,0.9f);
				}
			}
		}
		if(Input.GetKeyDown("e") || CustomControls.GetButtonDown("RightBumper"))
		{
			if(inventory.beltTwo[0] != null)
			{	
				inventory.beltTwo[0].GetComponent<BaseConsumable>().OnUse();
				inventory.beltTwo[0].GetComponent<CanvasGroup>().blocksRaycasts = false;
				inventory.beltTwo[0].GetComponent<Image>().enabled = false;
				inventory.savedItems.Remove(inventory.beltTwo[0]);
				for(int i = 3; i > 0; i--)
				{
					if(inventory.beltTwo[i] != null)
					{
						inventory.beltTwo[i].transform.position = inventory.beltTwoPositions[(i-1)].position;
						inventory.beltTwoPositions[i].GetChild(0).SetParent(inventory.beltTwoPositions[(i-1)]);
						
					}
				}
				inventory.beltTwo.RemoveAt(0);
				inventory.beltTwo.Add(null);
				if(inventory.beltTwo[0] != null)
				{
					inventory.beltTwo[0].transform.localScale = new Vector3(0.9f,0.9f,0.9f);
				}
			}
		}
	}
}
