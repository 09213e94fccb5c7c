/*
 * Leaf node for a silent gap. It reads the required dur attribute with invariant culture, and run
 * returns one "[PAUSE]|duration" entry, for which the controller hides the bubble.
 */
using System.Collections.Generic;

public class DialogTreePause : DialogTreeNode {
	public DialogTreePause(System.Xml.XmlAttributeCollection attributes) {
		if(attributes["dur"] != null) {
			duration = float.Parse(attributes["dur"].Value, System.Globalization.CultureInfo.InvariantCulture);
		} else {
			UnityEngine.Debug.LogError("Parameter \"dur\" (duration) must be specified.");
		}
	}

	public override List<string> run(string tag = "") {
		List<string> pause = new List<string>();
		pause.Add("[PAUSE]|" + duration);
		return pause;
	}
}
