using UnityEngine;

public class CrystalBossFlesh : MonoBehaviour {

		private bool rotateRight = true;
		private float rotateSpeed;
		public bool forwardFlesh = true;

		// Weakpoint associated with this flesh
		public WeakPoint weakPoint;
		// Have our rotations switched yet?
		private bool hasSwitched;
		
    /// <summary>
    /// Starts fully transparent; Update shows it once the linked weak point is destroyed.
    /// </summary>
    private void Start () {

				// Hide the fleshes at first
				GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);

				// With int arguments the range excludes 100, so each flesh turns at 50 to 99
				// degrees per second.
				rotateSpeed = Random.Range(50, 100);

		}
		
		private void Update () {

				// Forward fleshes only make the illusion that they are behind the head of the boss
				// Therefore we have to show them
				if (weakPoint.hasBeenDestroyed && !hasSwitched) {
						// hasSwitched makes this colour change happen only on the first frame
						// after destruction.
						GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
						hasSwitched = true;
				}

				// Move them in between these angles because they are tentacles
				if (forwardFlesh) {
						// localEulerAngles.z is kept in 0 to 360, so forward flesh swings between
						// 150 and 210, 30 degrees either side of 180.
						if (transform.localEulerAngles.z > 210) {
								rotateRight = false;
						} else if (transform.localEulerAngles.z < 150) {
								rotateRight = true;
						}

						if (rotateRight) {
								transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
						} else if (!rotateRight) {
								transform.Rotate(0, 0, -rotateSpeed * Time.deltaTime);
						}
				} else {
				
				// After we are rotated 90 degrees offset, Rotate in the opposite direction
				if ((transform.localEulerAngles.z > 50 && transform.localEulerAngles.z < 200)) {
						// The first test wins from 150 to 200, so the turn goes positive only
						// between 200 and 330, and this flesh swings from about 330 through 0 to
						// about 50.
						rotateRight = false;
				} else if (transform.localEulerAngles.z < 330 && transform.localEulerAngles.z > 150) {
						rotateRight = true;
				}

				if (rotateRight) {
						transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
				} else if (!rotateRight) {
						transform.Rotate(0, 0, -rotateSpeed * Time.deltaTime);
				}

				}
		}
}
