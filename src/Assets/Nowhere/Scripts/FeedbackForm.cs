using UnityEngine;

//The feedback form panel: open while it is shown, so the inventory key does not open the inventory over it
public class FeedbackForm : MonoBehaviour {
	public bool isOpen;

	void OnEnable () {
		isOpen = true;
	}

	void OnDisable () {
		isOpen = false;
	}
}
