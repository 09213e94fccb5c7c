using UnityEngine;

/// <summary>
/// Holds no state. The constructor and Unity callbacks are empty.
/// </summary>
public class MapInventory : MonoBehaviour
{
	public MapInventory()
	{

	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
