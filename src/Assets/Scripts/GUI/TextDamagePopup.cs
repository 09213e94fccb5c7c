/*
 * Start and Update have empty bodies, so nothing happens.
 */
using UnityEngine;

public class TextDamagePopup : MonoBehaviour {
	void Start () {
	
	}
	
	void Update () {
	
	}
}
