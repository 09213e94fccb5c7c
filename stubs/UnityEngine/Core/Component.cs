// Stand-in for UnityEngine.Component (Unity engine): a part attached to a GameObject.
namespace UnityEngine {
	public class Component : Object {
		internal GameObject m_GameObject;
		internal bool awoken;
		internal bool isLive;
		internal bool started;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

		internal virtual bool enabledSelf { get { return true; } }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
	}
}
