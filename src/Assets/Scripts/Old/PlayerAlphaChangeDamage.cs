/*
 * Blinks the sprites on this object and its children between full alpha and lowAlpha every
 * flashTime seconds while the PlayerController's recieveDamageTimer stays above zero, then sets
 * them back to full alpha.
 */
using System.Collections;
using UnityEngine;

//Flashes the ship's sprites while it is invulnerable after taking damage
public class PlayerAlphaChangeDamage : MonoBehaviour {
	private float flashTime = 0.1f;
	private float lowAlpha = 0.3f;

	IEnumerator ChangeAlpha () {
		PlayerController playerController = GetComponent<PlayerController>();
		SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();
		bool faded = false;
		// Checked once per flash step, so the blinking can outlast the timer by up to flashTime.
		while (playerController.recieveDamageTimer > 0) {
			faded = !faded;
			SetAlpha(sprites, faded ? lowAlpha : 1);
			yield return new WaitForSeconds(flashTime);
		}
		SetAlpha(sprites, 1);
	}

	void SetAlpha (SpriteRenderer[] sprites, float alpha) {
		for (int i = 0; i < sprites.Length; i++) {
			if (sprites[i] != null) {
				Color color = sprites[i].color;
				sprites[i].color = new Color(color.r, color.g, color.b, alpha);
			}
		}
	}
}
