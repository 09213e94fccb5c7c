using UnityEngine;

//Lerps a part pulled by the harpoon's rope back to where it rests; disabled when the part is ripped off
public class RopeLerp : MonoBehaviour {
	private float lerpSpeed = 5f;
	private Vector3 restPosition;

	void Start () {
		restPosition = transform.localPosition;
	}

	void Update () {
		transform.localPosition = Vector3.Lerp(transform.localPosition, restPosition, lerpSpeed * Time.deltaTime);
	}
}
