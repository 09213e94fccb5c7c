/*
 * On Start, places numStars copies of the star prefab around the Player-tagged object, each at a
 * random angle and a distance between minRadius and fieldRadius. Each star is parented here and
 * gets a random scale with a matching BackgroundParallax speed. In each LateUpdate, any star
 * farther than maxDistance from the player moves back onto the fieldRadius circle at a new random
 * angle.
 */
using UnityEngine;
using System.Collections.Generic;

public class Starfield : MonoBehaviour {

    private Transform target;
    [SerializeField]
    private GameObject star;
    [SerializeField]
    private int numStars;
    [SerializeField]
    private float minRadius;

    public float fieldRadius;
    public float maxDistance;

    private Vector3 starPos;
    private float starScale;
    [SerializeField]
    private float starMinScale;
    [SerializeField]
    private float starMaxScale;

    private GameObject newStar;
    private Vector2 starResetVec;

    private float parallaxSpeed;
    public float parallaxSpeedModifier = 2f;

    private List<GameObject> stars = new List<GameObject>();

	// Use this for initialization
	void Start () {
        target = MultiTags.FindWithMultiTag("Player").transform;

        for (int i = 0; i < numStars; i++)
        {
            starResetVec = Vector2.right * Random.Range(minRadius, fieldRadius);
            starResetVec = Mathg.RotateVector(starResetVec, Random.value * 2 * Mathf.PI);
            starPos = target.position + (Vector3)starResetVec;
            newStar = GameObject.Instantiate(star, starPos, Quaternion.identity) as GameObject;

            // The integer overload gives 1 to 99. Rolls 1 to 9 cap the scale at the lowest quarter
            // of the range, 10 to 29 at half, 30 to 59 at three quarters, and 60 to 99 allow the
            // full range, so small stars are more common.
            float roll = Random.Range(1, 100);

            if (roll < 10)
            {
                starScale = Random.Range(starMinScale, starMinScale + (starMaxScale - starMinScale) * 0.25f);
            }
            else if (roll < 30)
            {
                starScale = Random.Range(starMinScale, starMinScale + (starMaxScale - starMinScale) * 0.5f);
            }
            else if (roll < 60)
            {
                starScale = Random.Range(starMinScale, starMinScale + (starMaxScale - starMinScale) * 0.75f);
            }
            else
            {
                starScale = Random.Range(starMinScale, starMinScale + (starMaxScale - starMinScale) * 1f);
            }

            newStar.transform.localScale = new Vector3(starScale, starScale, starScale);

            // Bigger stars get faster parallax. For example, starMaxScale 2 with modifier 2 gives
            // a scale-1 star 0.25, which is stored negated.
            parallaxSpeed = (starScale / starMaxScale) * 1f / parallaxSpeedModifier;
            newStar.GetComponent<BackgroundParallax>().parallaxSpeed = -parallaxSpeed;

            newStar.transform.parent = transform;
            stars.Add(newStar);
        }
	}

    void LateUpdate()
    {
        foreach (GameObject star in stars)
        {
            if (Vector3.Distance(star.transform.position, target.position) > maxDistance)
            {
                // Recycled stars use exactly fieldRadius rather than a random radius, so they
                // reappear at the edge of the field.
                starResetVec = Vector2.right * fieldRadius;
                starResetVec = Mathg.RotateVector(starResetVec, Random.value * 2 * Mathf.PI);
                star.transform.localPosition = target.position + (Vector3)starResetVec;
            }
        }
    }
}
