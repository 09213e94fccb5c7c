/*
 * Sways an artery segment sideways in local space and reveals its parent's LineRenderer once the
 * linked weak point is deactivated. Start hides the line by zeroing the material alpha and picks a
 * per-frame step. Update acts only when innerTubes is false: it bounces local x between -0.7 and 1
 * and turns the line opaque once.
 */
using UnityEngine;

public class CrystalBossOneArteries : MonoBehaviour {
	
		private FollowTarget follow;
    private bool moveRight = true;
    private float moveSpeed = 2;

		public bool innerTubes;
		public GameObject weakPoint;
		public GameObject stomach;
		private bool appearBelow;
		private bool hasSwitch;

		private void Start () {
				transform.parent.GetComponent<LineRenderer>().material.color = new Color(1, 1, 1, 0);
				moveSpeed = Random.Range(2, 10);
				// The integer Random.Range(2, 10) gives 2 to 9, so the step is 0.004 to 0.018
				// units per frame, not scaled by frame time.
				moveSpeed /= 500;

				follow = GetComponent<FollowTarget>();

		}

	  void Update () {

            if (!innerTubes) {

                if (transform.localPosition.x < -.7f) {

                        moveRight = true;

                } else if (transform.localPosition.x > 1f) {

                        moveRight = false;
                }

                if (moveRight) {
                        transform.localPosition = new Vector3(transform.localPosition.x + moveSpeed, transform.localPosition.y, transform.localPosition.z);
                } else {
                        transform.localPosition = new Vector3(transform.localPosition.x - moveSpeed, transform.localPosition.y, transform.localPosition.z);
                }

        if (!weakPoint.activeSelf && !hasSwitch) {
            transform.parent.GetComponent<LineRenderer>().material.color = new Color(1, 1, 1, 1);
            hasSwitch = true;
        }
            }
		}
}
