// Stand-in for the "Multi Tags" asset's MultiTags component: the list of tags of its GameObject, and the finder by tag.
using System.Collections.Generic;
using UnityEngine;

public class MultiTags : MonoBehaviour {
	public List<string> localTagList = new List<string>();

	public static GameObject FindWithMultiTag(string tag) {
		foreach (MultiTags multiTags in FindObjectsOfType<MultiTags>()) {
			if (multiTags.localTagList.Contains(tag)) {
				return multiTags.gameObject;
			}
		}
		return null;
	}
}
