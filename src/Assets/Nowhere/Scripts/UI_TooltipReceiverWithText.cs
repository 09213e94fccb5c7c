using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//Tooltip receiver that shows its nameText in the tooltip
public class UI_TooltipReceiverWithText : UI_TooltipReceiver {
	public static Text nameTextObject;
	public string nameText;

	public override void OnPointerEnter (PointerEventData eventData) {
		if (nameTextObject) {
			nameTextObject.text = nameText;
		}
		base.OnPointerEnter(eventData);
	}

	void Update () {
		//the text can change while shown (the world tooltip moves from item to item)
		if (isShowing && nameTextObject) {
			nameTextObject.text = nameText;
		}
	}
}
