/*
 * Coroutine wait in unscaled real time, so it still ends while Time.timeScale is zero.
 */
using UnityEngine;
using System.Collections;

public static class CoroutineUtil {

	public static IEnumerator WaitForRealSeconds(float seconds) {
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < start + seconds) {
			yield return null;
		}
	}
}
