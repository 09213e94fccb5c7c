// Stand-in for the A* Pathfinding Project's namespace Pathfinding: the scripts only import it, so it holds one empty component.
using UnityEngine;

namespace Pathfinding {
	public class Seeker : MonoBehaviour {
	}
}
