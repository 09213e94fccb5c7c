using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Presents : MonoBehaviour
{
	public float time;
	Animator animator;

	// Use this for initialization
	void Start ()
	{
		Global.Init();

		StartCoroutine("GoToStartScreen", time);
	}

	/// <summary>
	/// Waits the Inspector-set time before saving and loading the Story scene.
	/// </summary>
	IEnumerator GoToStartScreen(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);

		Global.instance.SaveGame(1); // 1 is start screen, need demos to start from TitleScreen
		Global.LoadLevel("Story");
	}
}
