// Stand-in for PolyNavObstacle (PolyNav 2D pathfinding): there is no nav mesh to cut, so it only marks the object.
using UnityEngine;

public class PolyNavObstacle : MonoBehaviour {
}
