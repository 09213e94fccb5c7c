// Stand-in for UnityEngine.GameObject and SendMessageOptions (Unity engine): components, activation, tags, Find and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		Transform m_Transform;
		internal bool m_Active = true;
		internal bool isAsset;
		internal bool dontDestroy;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { }

		public GameObject(string name, params Type[] components) : this(name, false) {
			foreach (Type type in components) AddComponent(type);
		}

		internal GameObject(string name, bool rect) {
			this.name = name;
			m_Transform = rect ? new RectTransform() : new Transform();
			m_Transform.m_GameObject = this;
			components.Add(m_Transform);
			Engine.objects.Add(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag; Unity rejects a tag that isn't defined in the project's
		/// tag list with an error.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is stored; Unity accepts only layers 0 to 31 and logs an error otherwise.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf { get { return m_Active; } }

		public bool activeInHierarchy {
			get { return m_Active && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			if (m_Active == value) return;
			m_Active = value;
			Engine.RefreshTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		// Adding a RectTransform replaces the Transform, keeping parent and children.
		public Component AddComponent(Type componentType) {
			if (typeof(Transform).IsAssignableFrom(componentType)) {
				if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform)) {
					Transform old = m_Transform;
					m_Transform = new RectTransform();
					m_Transform.m_GameObject = this;
					m_Transform.TakeOver(old);
					components[components.IndexOf(old)] = m_Transform;
					old.destroyed = true;
				}
				return m_Transform;
			}
			Component c = AddRaw(componentType);
			Engine.Refresh(c);
			return c;
		}

		internal Component AddRaw(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			components.Add(c);
			if (!isAsset) Engine.live.Add(c);
			return c;
		}

		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (c is T) return (T)(object)c;
			}
			return default(T);
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) {
				if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public Component GetComponent(string type) {
			foreach (Component c in components) {
				if (c.GetType().Name == type) return c;
			}
			return null;
		}

		public T[] GetComponents<T>() {
			List<T> list = new List<T>();
			foreach (Component c in components) {
				if (c is T) list.Add((T)(object)c);
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false) {
			if (includeInactive || activeInHierarchy) {
				foreach (Component c in components) {
					if (c is T) return (T)(object)c;
				}
			}
			foreach (Transform child in m_Transform.children) {
				T found = child.gameObject.GetComponentInChildren<T>(includeInactive);
				if (found != null) return found;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			List<T> list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}

		void CollectInChildren<T>(List<T> list, bool includeInactive) {
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components) {
				if (c is T) list.Add((T)(object)c);
			}
			foreach (Transform child in m_Transform.children) child.gameObject.CollectInChildren(list, includeInactive);
		}

		public T GetComponentInParent<T>() {
			for (Transform t = m_Transform; t != null; t = t.m_Parent) {
				if (!t.gameObject.activeInHierarchy) continue;
				T found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		// Calls the method on every component of this (active) object, disabled behaviours included.
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			bool received = false;
			if (!isAsset && !destroyed && activeInHierarchy) {
				foreach (Component c in components.ToArray()) {
					if (!c.destroyed && Engine.Deliver(c, methodName, value)) received = true;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Active scene objects only; "a/b" is a path (leading "/" means from a root).
		public static GameObject Find(string name) {
			foreach (GameObject go in Engine.objects.ToArray()) {
				if (!go.destroyed && !go.isAsset && go.activeInHierarchy && go.IsAt(name)) return go;
			}
			return null;
		}

		bool IsAt(string path) {
			if (path.IndexOf('/') < 0) return name == path;
			string[] parts = path.Split('/');
			bool rooted = parts[0].Length == 0;
			Transform t = m_Transform;
			for (int i = parts.Length - 1; i >= (rooted ? 1 : 0); i--) {
				if (t == null || t.name != parts[i]) return false;
				t = t.m_Parent;
			}
			return !rooted || t == null;
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>
		/// An undefined tag just yields an empty array here; Unity throws for a tag missing from
		/// the tag list.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.objects.ToArray()) {
				if (!go.destroyed && !go.isAsset && go.activeInHierarchy && go.tag == tag) list.Add(go);
			}
			return list.ToArray();
		}
	}
}
