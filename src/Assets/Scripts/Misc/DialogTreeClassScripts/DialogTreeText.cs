/*
 * Leaf node for one spoken line. It reads the tagVal, actor and dur attributes: a missing tag
 * becomes empty and a missing dur becomes 0, which makes the controller use its default time. Its
 * run returns a single "text|actor|duration" entry.
 */
using System.Collections.Generic;
using System.Xml;

public class DialogTreeText : DialogTreeNode {
	string text;

	public DialogTreeText() {}

	public DialogTreeText(string innerText, XmlAttributeCollection attributes) {
		text = innerText;
		if(attributes["tagVal"] != null) {
			tagVal = attributes["tagVal"].Value;
		} else {
			tagVal = string.Empty;
		}
		if(attributes["actor"] != null) {
			actor = attributes["actor"].Value;
		}
		if(attributes["dur"] != null) {
			duration = float.Parse(attributes["dur"].Value, System.Globalization.CultureInfo.InvariantCulture);
		} else {
			duration = 0.0f;
		}
	}

	public override List<string> run(string tag = "") {
		List<string> textList = new List<string>();
		textList.Add(text + "|" + actor + "|" + duration);
		return textList;
	}
}
