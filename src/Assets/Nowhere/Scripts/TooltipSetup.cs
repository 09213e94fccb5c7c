using UnityEngine;
using UnityEngine.UI;

//Hands the tooltip panel and its text to the tooltip receivers; tooltipTarget is the receiver that follows items in the world
public class TooltipSetup : MonoBehaviour {
	public static TooltipSetup instance;
	public RectTransform tooltipObject;
	public RectTransform tooltipTarget;

	void Awake () {
		instance = this;
		UI_TooltipReceiver.UITooltipObject = tooltipObject;
		UI_TooltipReceiverWithText.nameTextObject = tooltipObject.GetComponentInChildren<Text>(true);
		tooltipObject.gameObject.SetActive(false);
		tooltipTarget.gameObject.SetActive(false);
	}
}
