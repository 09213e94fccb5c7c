using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Node division that can run its multiple children nodes.
/// </summary>
public class DialogTreeTextGroup : DialogTreeNode {	
	/// <summary>
	/// Static, so every tree shares the same save data.
	/// </summary>
	private static SaveData saveData;
	public string type;

	private string tagKey;
	private string tagDefaultVal;
	/// <summary>
	/// Once set, this override also applies to later runs of this group.
	/// </summary>
	private string tagOverrideVal; // Extrenal variable to set the tagVal to override the pre-saved tag in selector div (used for turning scripts)
	

	public DialogTreeTextGroup() {}

	public DialogTreeTextGroup(XmlDocument xml) {
		// Set dialog node:
		XmlNode dialogNode = xml.ChildNodes[1].ChildNodes[0];
        DialogTreeNode.dialogName = xml.ChildNodes[1].Attributes["name"].Value;

		// Populate child node:
		saveData = Global.saveData;
		Init(dialogNode.Attributes);
		recursivePopulateChildren(this, dialogNode.ChildNodes);
	}

	/// <summary>
	/// Initializes the text group from XML attributes.
	/// </summary>
	/// <param name="attributes">XML attributes.</param>
	public void Init(XmlAttributeCollection attributes) {
		if(attributes["tagVal"] != null) {
			tagVal = attributes["tagVal"].Value;
		} else {
			tagVal = string.Empty;
		}
		if(attributes["actor"] != null) {
			actor = attributes["actor"].Value;
		} else {
			actor = string.Empty;
		}
		if(attributes["type"] != null) {
			type = attributes["type"].Value;
		} else {
			type = string.Empty;
		}
		if(attributes["tagKey"] != null) {
			tagKey = attributes["tagKey"].Value;
		} else {
			tagKey = string.Empty;
		}
		if(attributes["tagDefaultVal"] != null) {
			tagDefaultVal = attributes["tagDefaultVal"].Value;
		} else {
			tagDefaultVal = string.Empty;
		}
	}

	/// <summary>
	/// Runs this text group.
	/// </summary>
	/// <param name="tag">The current tag (for setting an override). Defaults to an empty string, which means no override set.</param>
	public override List<string> run(string tag = "") {
		if(tag != string.Empty) {
			tagOverrideVal = tag;
		}

		switch(type){
		case "sequencer":
			return runSequencer();
		case "random-sequencer":
			return runRandomSequencer();
		case "tag-selector":
			return runTagSelector();
		case "random-selector":
			return runRandomSelector();
		default:
			Debug.LogError("Invalid type attribute: " + type);
			return null;
		}
	}

	private List<string> runSequencer() {
		List<string> texts = new List<string>();
		for(int i = 0, len = children.Count; i < len; i++) {
			// Children without an actor inherit the group's actor. The assignment is permanent.
			if(children[i].actor == null || children[i].actor == string.Empty) {
				children[i].actor = actor;
			}
			texts = merge(texts, children[i].run());
		}
		return texts;
	}

	private List<string> runRandomSequencer() {
		// Randomize node array:
		for(int i = 0, len = children.Count; i < len; i++) {
			// Fisher-Yates shuffle. The int Range excludes i + 1, so j falls in [0, i]. The
			// children stay in the shuffled order afterwards.
			var j = UnityEngine.Random.Range(0, i + 1);
			var temp = children[j];
			children[j] = children[i];
			children[i] = temp;
		}
		
		// Then sequence:
		return runSequencer();
	}

	private List<string> runTagSelector() {
		string val;
		if(tagOverrideVal != null) {
			val = tagOverrideVal;
		} else if(saveData.data.ContainsKey(tagKey)) { // for persisting the NPC dialog after the player leave to another level
			val = saveData.data[tagKey].ToString();
			if(val == null) {
				val = tagDefaultVal;
			}
		} else {
			val = tagDefaultVal;
			saveData.data.Add(tagKey, val);
		}

		for(int i = 0, len = children.Count; i < len; i++) {
			if(children[i].tagVal == val) {
				if(children[i].actor == null || children[i].actor == string.Empty) {
					children[i].actor = actor;
				}
				// If several children share a tag, the first match is used.
				return children[i].run();
			}
		}

		// Exception if node not found:
		Debug.LogError("Node with target tag value \"" + val + "\" not found.");
		return null;
	}

	private List<string> runRandomSelector() {
		int len = children.Count;
		// Needs at least one child; Range(0, 0) returns 0, and index 0 of an empty list fails.
		int i = UnityEngine.Random.Range(0, len);
		if(children[i].actor == null || children[i].actor == string.Empty) {
			children[i].actor = actor;
		}
		return children[i].run();
	}

	private List<string> merge(params List<string>[] lists) {
		List<string> mergeList = new List<string>();
		for(int i = 0, len = lists.Length; i < len; i++) {
			if(lists[i] != null) {
				mergeList.AddRange(lists[i]);
			}
		}
		return mergeList;
	}

	/// <summary>
	/// Any node other than text or text_group becomes a pause, so it must carry a dur attribute.
	/// </summary>
	private static void recursivePopulateChildren(DialogTreeNode node, XmlNodeList xmlList) {
		// Populate children:
		XmlNodeList list = xmlList;
		DialogTreeNode nodeToAdd;
		List<DialogTreeNode> nodeList = new List<DialogTreeNode>();
		for(int i = 0, len = list.Count; i < len; i++) {
			string nodeName = list[i].Name;
			if(nodeName == "text") {
				nodeToAdd = new DialogTreeText(list[i].InnerText, list[i].Attributes);
				nodeList.Add(nodeToAdd);
			} else if(nodeName == "text_group") {
				nodeToAdd = new DialogTreeTextGroup();
				((DialogTreeTextGroup)nodeToAdd).Init(list[i].Attributes);
				recursivePopulateChildren(nodeToAdd, list[i].ChildNodes);
				nodeList.Add(nodeToAdd);
			} else {
				nodeToAdd = new DialogTreePause(list[i].Attributes);
				nodeList.Add(nodeToAdd);
			}
		}
		node.addChildren(nodeList);
	}
}
