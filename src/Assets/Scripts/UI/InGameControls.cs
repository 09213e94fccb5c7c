using UnityEngine;

public class InGameControls : MonoBehaviour {

    private GameObject controls;
	// Use this for initialization
	void Start () {
        // Without a "Controls" child this component disables itself. Otherwise the controls start
        // hidden.
        controls = transform.Find("Controls") ? transform.Find("Controls").gameObject : null;
        if (!controls)
            this.enabled = false;
        else
            controls.SetActive(false); //start with disabled to work around objects only getting set active (TURN THIS OFF IF SIMPLE CONTROLS THAT ISN'T PART OF ANIMATION)
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void showControls()
    {
        controls.SetActive(true);
    }

    public void hideControls()
    {
        controls.SetActive(false);
    }
}
