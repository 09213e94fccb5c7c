// Stand-in for GammaCorrectionEffect (a camera image effect): keeps the gamma the options set and draws nothing.
using UnityEngine;

public class GammaCorrectionEffect : MonoBehaviour {
	public float gamma = 1f;
}
