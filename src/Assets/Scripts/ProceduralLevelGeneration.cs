/*
 * Builds a level at runtime by chaining randomly chosen structure prefabs. Start spawns one prefab
 * at this object's position and hands it to the CreateStructure coroutine. Each pass of the
 * coroutine attaches a random number of new prefabs to the current anchor by snapping a tagged
 * node of the new piece onto a tagged node of the anchor, then rotating it and sometimes pushing
 * it outward. After each placement it waits briefly and reads isColliding from the piece's
 * ResetProceduralStructure or ResetProceduralStructureInBackground, chosen by isBackground, and
 * deletes and retries pieces that overlap. The last piece kept in one pass becomes the anchor for
 * the next, and every kept piece is parented under the piece it was attached to.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProceduralLevelGeneration : MonoBehaviour
{
    /// <summary>
    /// Prefab pool every piece is drawn from; each prefab needs the component matching
    /// isBackground, and needs children tagged NodePosition to serve as attachment points.
    /// </summary>
    [SerializeField]
    private GameObject[] structures;

    public float structureDensity = 100.0f;
	/// <summary>
	/// Number of passes CreateStructure makes; it is compared as a float, so 3.5 gives four passes
	/// (i = 0 to 3).
	/// </summary>
	public float structureSize;
	/// <summary>
	/// True only until the first pass ends; on that pass the anchor is the piece from Start, and
	/// the density rolled in Start is used.
	/// </summary>
	private bool firstStructurePass = true;

	private GameObject firstStructure;
	/// <summary>
	/// Last piece that survived its collision check; it becomes the anchor of the next pass.
	/// </summary>
	private GameObject nextStructure;
	/// <summary>
	/// How many pieces to attach around the current anchor in one pass.
	/// </summary>
	private float temporaryStructureDensity;
	private ResetProceduralStructure procedural;
	private ResetProceduralStructureInBackground backgroundProcedural;
	/// <summary>
	/// Consecutive collision retries for the current slot; it is reset only after a slot is filled.
	/// </summary>
	private int counter = 0;
	public bool isBackground = false;
    /// <summary>
    /// Handed to each foreground piece placed by CreateStructure.
    /// </summary>
    public Transform playerTransform;
    /// <summary>
    /// Chance out of 10: the roll is a whole number from 0 to 9, so 2 gives a 20% chance of pushing
    /// a piece outward.
    /// </summary>
    public float chanceForSpacing = 2;
    /// <summary>
    /// Multiplier for the push: the distance is 40 to 49 times (1 + this), so 10 gives 440 to 539
    /// units.
    /// </summary>
    public float amountOfSpacing = 10;

    void Awake()
    {
		
	}
	
	void Start () 
	{
		//Instantiate and create the first object
		int randStruct = Random.Range(0, structures.Length);
		// The first piece sits exactly at the generator's position and rotation and has no parent;
		// all later pieces end up beneath it.
		firstStructure = Instantiate(structures[randStruct], this.transform.position, this.transform.rotation) as GameObject;

		//Set the amount of objects that can be spawned at the same point
		if (!isBackground)
		{
			// The int overload excludes the upper bound: objectSize 3 gives 1 or 2, and objectSize
			// 1 gives 1.
			temporaryStructureDensity = Random.Range(1, firstStructure.GetComponent<ResetProceduralStructure>().objectSize);
		}
		else
		{
			// objectSize is a float here, so the float overload returns a value from 1 to
			// objectSize inclusive; the j loop effectively rounds it up, so 1.4 gives two
			// attachments.
			temporaryStructureDensity = Random.Range(1, firstStructure.GetComponent<ResetProceduralStructureInBackground>().objectSize);
		}
		//Create the first object
		StartCoroutine(CreateStructure(firstStructure));
	}

	/// <summary>
	/// Runs as a coroutine because each placement must wait for trigger callbacks before its
	/// overlap result can be read.
	/// </summary>
	IEnumerator CreateStructure(GameObject startingStructure)
	{
		for (int i = 0; i < structureSize; i++)
		{
			//Just need the script for the first object
			if (!firstStructurePass)
			{
				//Set the next object to be the previous
				startingStructure = nextStructure;

				//How many times can the next object be added, bigger the object the less it's added
				if (nextStructure != null && !isBackground)
				{
					// Here the bound is objectSize + 1, so objectSize 3 yields 1, 2 or 3
					// attachments.
					temporaryStructureDensity = Random.Range(1, nextStructure.GetComponent<ResetProceduralStructure>().objectSize + 1);
				}
				else if (nextStructure != null && isBackground)
				{
					temporaryStructureDensity = Random.Range(1, nextStructure.GetComponent<ResetProceduralStructureInBackground>().objectSize + 1);
				}
			}
			//A list of all empty gameobject in the object
			List<Transform> structureTransforms1 = new List<Transform>();
			// A null anchor, meaning no piece survived the previous pass, skips the pass; later
			// passes stay null as well.
			if (startingStructure != null)
			{
				// Only direct children are checked, so attachment nodes must sit one level below
				// the piece's root.
				foreach (Transform child in startingStructure.transform)
				{
					if (child.gameObject.HasTag("NodePosition"))
					{
						structureTransforms1.Add(child);
					}
				}
				//We don't want to attach the same amount of objects, since some objects have different sizes
				for (int j = 0; j < temporaryStructureDensity; j++)
				{
					//Create new object to add
					GameObject newStructure = Instantiate(structures[Random.Range(0, structures.Length)], this.transform.position, this.transform.rotation) as GameObject;
					//List to add all the empty gameobjects
					List<Transform> structureTransforms2 = new List<Transform>();
					if (newStructure != null)
					{
						foreach (Transform child in newStructure.transform)
						{
							if (child.gameObject.HasTag("NodePosition"))
							{
								structureTransforms2.Add(child);
							}
							
						}
						
						// An anchor node can be picked again for later attachments; nothing marks
						// it as taken.
						int randomStructurePoint1 = Random.Range(0, structureTransforms1.Count);
						int randomStructurePoint2 = Random.Range(0, structureTransforms2.Count);

						
						//Make the chosen point the parent of the structure so it can be moved by that point
						structureTransforms2[randomStructurePoint2].parent = null;
						// Making the chosen node the parent of its own piece turns it into a
						// pivot, so moving and rotating the node below carries the whole piece
						// with it.
						newStructure.transform.parent = structureTransforms2[randomStructurePoint2];
						structureTransforms2[randomStructurePoint2].transform.parent = newStructure.transform;

						//Move the random point from the 1 object to the other one
						if (structureTransforms2[randomStructurePoint2] != null && structureTransforms1[randomStructurePoint1] != null)
						{
							// Snaps the new piece so that its node and the anchor's node coincide
							// in world space.
							structureTransforms2[randomStructurePoint2].position = structureTransforms1[randomStructurePoint1].position;
						}
						else
						{
							// Abandons this anchor: destroying it also removes its children,
							// including pieces attached to it. The component is then disabled and
							// the inner loop ends, while the outer loop carries on.
							Destroy(newStructure);
							Destroy(startingStructure);
							this.GetComponent<ProceduralLevelGeneration>().enabled = false;
							break;
						}

						//Add a rotation for each side of the gameobject
						if (structureTransforms1[randomStructurePoint1].name == "Right")
						{
							if (structureTransforms2[randomStructurePoint2].name == "Right")
							{
								structureTransforms2[randomStructurePoint2].eulerAngles = new Vector3(0, 0, structureTransforms1[randomStructurePoint1].eulerAngles.z + 180);
							}
							if (structureTransforms2[randomStructurePoint2].name == "Left")
							{
								structureTransforms2[randomStructurePoint2].eulerAngles = new Vector3(0, 0, structureTransforms1[randomStructurePoint1].eulerAngles.z + 0);
							}
							if (structureTransforms2[randomStructurePoint2].name == "Top")
							{
								structureTransforms2[randomStructurePoint2].eulerAngles = new Vector3(0, 0, structureTransforms1[randomStructurePoint1].eulerAngles.z - 180);
							}
							if (structureTransforms2[randomStructurePoint2].name == "Bottom")
							{
								structureTransforms2[randomStructurePoint2].eulerAngles = new Vector3(0, 0, structureTransforms1[randomStructurePoint1].eulerAngles.z + 180);
							}
						}
						else if (structureTransforms1[randomStructurePoint1].name == "Top")
						{
							if (structureTransforms2[randomStructurePoint2].name == "Right")
							{
								structureTransforms2[randomStructurePoint2].eulerAngles = new Vector3(0, 0, structureTransforms1[randomStructurePoint1].eulerAngles.z + 180);
							}
							if (structureTransforms2[randomStructurePoint2].name == "Left")
							{
								structureTransforms2[randomStructurePoint2].eulerAngles = new Vector3(0, 0, structureTransforms1[randomStructurePoint1].eulerAngles.z + 45);
							}
							if (structureTransforms2[randomStructurePoint2].name == "Top")
							{
								structureTransforms2[randomStructurePoint2].eulerAngles = new Vector3(0, 0, structureTransforms1[randomStructurePoint1].eulerAngles.z + 180);
							}
							if (structureTransforms2[randomStructurePoint2].name == "Bottom")
							{
								structureTransforms2[randomStructurePoint2].eulerAngles = new Vector3(0, 0, structureTransforms1[randomStructurePoint1].eulerAngles.z + 90);
							}
						}
						else if (structureTransforms1[randomStructurePoint1].name == "Bottom")
						{
							if (structureTransforms2[randomStructurePoint2].name == "Right")
							{
								structureTransforms2[randomStructurePoint2].eulerAngles = new Vector3(0, 0, structureTransforms1[randomStructurePoint1].eulerAngles.z + 90);
							}
							if (structureTransforms2[randomStructurePoint2].name == "Left")
							{
								structureTransforms2[randomStructurePoint2].eulerAngles = new Vector3(0, 0, structureTransforms1[randomStructurePoint1].eulerAngles.z + -90);
							}
							if (structureTransforms2[randomStructurePoint2].name == "Top")
							{
								structureTransforms2[randomStructurePoint2].eulerAngles = new Vector3(0, 0, structureTransforms1[randomStructurePoint1].eulerAngles.z + 0);
							}
							if (structureTransforms2[randomStructurePoint2].name == "Bottom")
							{
								structureTransforms2[randomStructurePoint2].eulerAngles = new Vector3(0, 0, structureTransforms1[randomStructurePoint1].eulerAngles.z + 180);
							}
						}
						else if (structureTransforms1[randomStructurePoint1].name == "Left")
						{
							if (structureTransforms2[randomStructurePoint2].name == "Right")
							{
								structureTransforms2[randomStructurePoint2].eulerAngles = new Vector3(0, 0, structureTransforms1[randomStructurePoint1].eulerAngles.z + -90);
							}
							if (structureTransforms2[randomStructurePoint2].name == "Left")
							{
								structureTransforms2[randomStructurePoint2].eulerAngles = new Vector3(0, 0, structureTransforms1[randomStructurePoint1].eulerAngles.z + 180);
							}
							if (structureTransforms2[randomStructurePoint2].name == "Top")
							{
								structureTransforms2[randomStructurePoint2].eulerAngles = new Vector3(0, 0, structureTransforms1[randomStructurePoint1].eulerAngles.z + 90);
							}
							if (structureTransforms2[randomStructurePoint2].name == "Bottom")
							{
								structureTransforms2[randomStructurePoint2].eulerAngles = new Vector3(0, 0, structureTransforms1[randomStructurePoint1].eulerAngles.z + 180);
							}
						}
						// The int overload is used, so only values 0 to 9 occur.
						float isSpacing = Random.Range(0, 10);
						if(isSpacing < chanceForSpacing)
						{
							// Translate works in the node's local space, so the push follows the
							// node's rotated up direction.
							structureTransforms2[randomStructurePoint2].transform.Translate(Vector2.up.normalized * (Random.Range(40, 50) * (1 + amountOfSpacing)));
						}
						
						// Attach the structure
						structureTransforms2[randomStructurePoint2].parent = null;
						newStructure.transform.parent = startingStructure.transform;
						structureTransforms2[randomStructurePoint2].parent = newStructure.transform;

                        if (!isBackground)
                        {
                            procedural = newStructure.GetComponent<ResetProceduralStructure>();
                            // Only foreground pieces get the player reference here.
                            newStructure.GetComponent<ResetProceduralStructure>().playerTransform = playerTransform;
                            backgroundProcedural = null;
                        }
                        else
                        {
                            backgroundProcedural = newStructure.GetComponent<ResetProceduralStructureInBackground>();
                        }
						

						//Wait for physics to register collisions
						yield return new WaitForSeconds(0.1f);
						
						//If the new structure is colliding, add a counter, delete it and try again at the same point
						if (!isBackground)
						{
							// procedural was read from this piece before the wait, so the flag
							// reflects triggers that fired during the 0.1 s.
							if (procedural.isColliding)
							{
								counter++;
								// The 11th consecutive collision gives up on this anchor in the
								// same way as a missing node above.
								if (counter > 10)
								{
									counter = 0;
									Destroy(newStructure);
									Destroy(startingStructure);
									this.GetComponent<ProceduralLevelGeneration>().enabled = false;
									break;
								}
								
								Destroy(newStructure);
								// j-- repeats this slot with a new random prefab and new random
								// nodes, and continue skips the counter reset so retries
								// accumulate.
								j--;
                                continue;
                            }
                            // Overwritten on each success, so the last piece kept in this pass
                            // becomes the next anchor.
                            nextStructure = newStructure;
						}
						else
						{
							if (backgroundProcedural.isColliding)
							{
								counter++;
								if (counter > 10)
								{
									counter = 0;
                                    Destroy(newStructure);
									Destroy(startingStructure);
									this.GetComponent<ProceduralLevelGeneration>().enabled = false;
									break;
								}
								Destroy(newStructure);
								j--;
                                continue;
                            }
							nextStructure = newStructure;
						}
					}
					//Set back to 0
					counter = 0;

					structureTransforms2.Clear();
				}
			}
			//No more objects can be spawned at the first level, just for the first level
			firstStructurePass = false;

			structureTransforms1.Clear();
		}	
	}
}
