using UnityEngine;
using System.Collections.Generic;

//Keeps the biome's fish (baseAI) and bosses (bossAI); the battle music plays while a fish is fighting the player
public class MusicController : MonoBehaviour {
	[HideInInspector]
	public List<BasePathFindingAI> baseAI = new List<BasePathFindingAI>();
	[HideInInspector]
	public List<BasePathFindingAI> bossAI = new List<BasePathFindingAI>();
	private AudioSource battleMusic;

	void Start () {
		GameObject musicBox = GameObject.Find("MusicBox");
		if (musicBox != null) {
			battleMusic = musicBox.GetComponent<AudioSource>();
		}
	}

	void Update () {
		if (battleMusic == null || !battleMusic.gameObject.activeInHierarchy) {
			return;
		}
		//once a boss battle has begun the boss runs the music
		for (int i = 0; i < bossAI.Count; i++) {
			if (bossAI[i] != null && bossAI[i].bossBeginBattle) {
				return;
			}
		}
		bool isFighting = false;
		for (int i = 0; i < baseAI.Count; i++) {
			if (baseAI[i] != null && baseAI[i].isFightingPlayer && baseAI[i].currentHealth > 0) {
				isFighting = true;
			}
		}
		if (isFighting && !battleMusic.isPlaying) {
			battleMusic.Play();
		} else if (!isFighting && battleMusic.isPlaying) {
			battleMusic.Stop();
		}
	}
}
