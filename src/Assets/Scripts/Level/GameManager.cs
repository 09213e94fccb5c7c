/*
 * Holds a paused flag and the current sector number.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	[HideInInspector]
	public bool paused;

	public int sector;

	struct Node {
		int sector;
	}
}
