/*
 * Reads Unity's input axes and buttons and adds the keys mapped in Global.customInput, so a custom
 * key works alongside the Input Manager setup. AddMapping fills that table, replacing an earlier
 * key for the same name.
 */
using UnityEngine;
using System.Collections.Generic;

public static class CustomControls {

	public static float GetAxis(string name) {
		float value = Input.GetAxis(name);
		bool mapped = false;
		if (GetMappedKey(name + "-Positive")) {
			value += 1f;
			mapped = true;
		}
		if (GetMappedKey(name + "-Negative")) {
			value -= 1f;
			mapped = true;
		}
		// Mapped keys add ±1 and the sum is clamped: with an axis of 0.6, holding the "-Positive"
		// key gives 1, and holding both mapped keys leaves 0.6.
		return mapped ? Mathf.Clamp(value, -1f, 1f) : value;
	}

	public static bool GetButton(string name) {
		return Input.GetButton(name) || GetMappedKey(name);
	}

	public static bool GetButtonDown(string name) {
		KeyCode key;
		return Input.GetButtonDown(name) || (Global.customInput != null && Global.customInput.TryGetValue(name, out key) && Input.GetKeyDown(key));
	}

	public static void AddMapping(string name, KeyCode key) {
		if (Global.customInput == null) {
			Global.customInput = new Dictionary<string, KeyCode>();
		}
		Global.customInput[name] = key;
	}

	static bool GetMappedKey(string name) {
		KeyCode key;
		return Global.customInput != null && Global.customInput.TryGetValue(name, out key) && Input.GetKey(key);
	}
}
