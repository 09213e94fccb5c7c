using UnityEngine;
using UnityEngine.UI;

//Shows the story movie on this RawImage and plays it
public class PlayMovie : MonoBehaviour {
	public MovieTexture movie;

	void Start () {
		GetComponent<RawImage>().texture = movie;
		movie.Play();
	}
}
