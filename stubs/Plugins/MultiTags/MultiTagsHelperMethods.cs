// Stand-in for the "Multi Tags" asset's MultiTagsHelperMethods: GameObject extensions that read and change its MultiTags list.
using UnityEngine;

public static class MultiTagsHelperMethods {
	public static bool HasTag(this GameObject gameObject, string tag) {
		MultiTags multiTags = gameObject.GetComponent<MultiTags>();
		return multiTags != null && multiTags.localTagList.Contains(tag);
	}

	public static void AddTag(this GameObject gameObject, string tag) {
		MultiTags multiTags = gameObject.GetComponent<MultiTags>();
		if (multiTags == null) {
			multiTags = gameObject.AddComponent<MultiTags>();
		}
		if (!multiTags.localTagList.Contains(tag)) {
			multiTags.localTagList.Add(tag);
		}
	}

	public static void RemoveTag(this GameObject gameObject, string tag) {
		MultiTags multiTags = gameObject.GetComponent<MultiTags>();
		if (multiTags != null) {
			multiTags.localTagList.RemoveAll(t => t == tag);
		}
	}
}
