// Stand-in for Destructible2D's D2dDestructible (destructible sprites): nothing is cut here, it only marks the object.
using UnityEngine;

namespace Destructible2D {
	public class D2dDestructible : MonoBehaviour {
	}
}
