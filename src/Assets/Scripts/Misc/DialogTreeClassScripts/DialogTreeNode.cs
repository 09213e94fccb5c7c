using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each node in the dialog tree. Each subclass would need to implement its own method for runnning the dialog.
/// </summary>
public class DialogTreeNode {
    /// <summary>
    /// Shared by every node. It holds the name of the most recently loaded script.
    /// </summary>
    public static string dialogName;
	public List<DialogTreeNode> children;
	public string tagVal; // Unique tag for selector div
	public string actor;
	public float duration;
	
	public DialogTreeNode() {
		children = new List<DialogTreeNode>();
	}

	/// <summary>
	/// Subclasses return the strings they play. A null result is skipped when a group merges its
	/// children.
	/// </summary>
	public virtual List<string> run(string tag = "") {
		return null;
	}

	public void addChildren(List<DialogTreeNode> nodes) {
		for(int i = 0, len = nodes.Count; i < len; i++) {
			children.Add(nodes[i]);
		}
	}
}
