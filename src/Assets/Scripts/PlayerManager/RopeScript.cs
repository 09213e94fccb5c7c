using UnityEngine;

//The harpoon's rope: a line from the rope launcher to the thrown harpoon, drawn above or below the harpoon
public class RopeScript : MonoBehaviour {
	public bool appearAbove;
	private LineRenderer line;
	private SpearManager spearManager;

	void Start () {
		spearManager = GameObject.Find("Player").GetComponent<SpearManager>();
		line = GetComponent<LineRenderer>();
		if (line == null) {
			line = gameObject.AddComponent<LineRenderer>();
		}
		if (spearManager.ropeMaterial != null) {
			line.material = spearManager.ropeMaterial;
		}
		line.SetVertexCount(2);
		line.enabled = true;
	}

	void LateUpdate () {
		GameObject harpoon = spearManager.harpoonThrown;
		if (harpoon == null || line == null) {
			return;
		}
		SpriteRenderer harpoonSprite = harpoon.GetComponent<SpriteRenderer>();
		if (harpoonSprite != null) {
			line.sortingOrder = appearAbove ? harpoonSprite.sortingOrder + 1 : harpoonSprite.sortingOrder - 1;
		}
		line.SetPosition(0, transform.position);
		line.SetPosition(1, harpoon.transform.position);
	}
}
