/*
 * Logs when the Steam overlay opens or closes, registering a Steamworks callback on enable only if
 * SteamManager reports it has initialized.
 */
using UnityEngine;

public class SteamScript : MonoBehaviour {

	protected Steamworks.Callback<Steamworks.GameOverlayActivated_t> m_GameOverlayActivated;

	private void OnEnable() {
		if (SteamManager.Initialized) {
			m_GameOverlayActivated = Steamworks.Callback<Steamworks.GameOverlayActivated_t>.Create(OnGameOverlayActivated);
		}
	}
	
	private void OnGameOverlayActivated(Steamworks.GameOverlayActivated_t pCallBack) {	
		// Nonzero means the overlay opened; zero means it closed.
		if (pCallBack.m_bActive != 0) {
			Debug.Log("Steam Overlay has been activated.");
		} else {
			Debug.Log("Steam Overlay has been closed.");
		}
	}

	void Update () {
	
	}
}
