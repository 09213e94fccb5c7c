// Stand-in for UnityEngine.Object (Unity engine): base of every engine object; destroyed objects equal null; Instantiate, Destroy, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public class Object {
		static int lastId;
		int id = ++lastId;
		string m_Name;
		internal bool destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		public int GetInstanceID() { return id; }

		public override bool Equals(object other) {
			if (other != null && !(other is Object)) return false;
			return this == (Object)other;
		}

		public override int GetHashCode() { return id; }

		public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static implicit operator bool(Object exists) { return Alive(exists); }

		public static bool operator ==(Object x, Object y) {
			bool a = Alive(x), b = Alive(y);
			// Two different destroyed objects compare equal here, since both count as null; Unity
			// compares their instance IDs when neither reference is actually null, so for Unity
			// they differ.
			if (!a || !b) return a == b;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static Object Instantiate(Object original) { return Clone(original, false, Vector3.zero, Quaternion.identity); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, true, position, rotation); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, false, Vector3.zero, Quaternion.identity); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, true, position, rotation); }

		public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj, t); }

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null) go.transform.root.gameObject.dontDestroy = true;
		}

		public static T FindObjectOfType<T>() where T : Object {
			Object[] found = FindObjectsOfType(typeof(T));
			return found.Length > 0 ? (T)found[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			Object[] found = FindObjectsOfType(typeof(T));
			T[] result = new T[found.Length];
			Array.Copy(found, result, found.Length);
			return result;
		}

		// Components (and GameObjects) of active scene objects; assets are not found.
		public static Object[] FindObjectsOfType(Type type) {
			List<Object> result = new List<Object>();
			foreach (GameObject go in Engine.objects.ToArray()) {
				if (go.destroyed || go.isAsset || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) result.Add(go);
				foreach (Component c in go.components) {
					if (type.IsInstanceOfType(c)) result.Add(c);
				}
			}
			return result.ToArray();
		}

		// Clones the whole hierarchy; serialized fields are copied and references into the original point at the copies.
		static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation) {
			if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (source == null) {
				// Any other object is copied with MemberwiseClone, so its reference fields stay
				// shared with the original and its non-serialized fields are copied too; Unity
				// copies only serialized data, and copies it deeply.
				Object copy = (Object)original.MemberwiseClone();
				copy.id = ++lastId;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
			}
			root.name = source.name + "(Clone)";
			if (place) {
				root.transform.m_LocalPosition = position;
				root.transform.m_LocalRotation = rotation;
			}
			Engine.RefreshTree(root);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			Transform st = source.transform;
			GameObject go = new GameObject(source.name, st is RectTransform);
			Transform t = go.transform;
			map[source] = go;
			map[st] = t;
			go.tag = source.tag;
			go.layer = source.layer;
			go.m_Active = source.m_Active;
			t.m_LocalPosition = st.m_LocalPosition;
			t.m_LocalRotation = st.m_LocalRotation;
			t.m_LocalScale = st.m_LocalScale;
			if (parent != null) {
				t.m_Parent = parent;
				parent.children.Add(t);
			}
			foreach (Component c in source.components) {
				if (c is Transform) continue;
				Component copy = go.AddRaw(c.GetType());
				if (c is Behaviour) ((Behaviour)copy).m_Enabled = ((Behaviour)c).m_Enabled;
				map[c] = copy;
			}
			foreach (Transform child in st.children) CloneTree(child.gameObject, t, map);
			return go;
		}

		static readonly object Skip = new object();
		static readonly Dictionary<Type, FieldInfo[]> serializedFields = new Dictionary<Type, FieldInfo[]>();

		// Unity's rule: public non-static non-readonly fields without [NonSerialized], or non-public ones with [SerializeField].
		static FieldInfo[] SerializedFields(Type type) {
			FieldInfo[] fields;
			if (!serializedFields.TryGetValue(type, out fields)) {
				List<FieldInfo> list = new List<FieldInfo>();
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) list.Add(f);
				}
				serializedFields[type] = fields = list.ToArray();
			}
			return fields;
		}

		static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map, int depth = 0) {
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in SerializedFields(t)) {
					object value = CopyValue(f.GetValue(source), map, depth);
					if (value != Skip) f.SetValue(target, value);
				}
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth) {
			if (value == null) return null;
			Object o = value as Object;
			if (!ReferenceEquals(o, null)) {
				Object copy;
				return map.TryGetValue(o, out copy) ? copy : o;
			}
			Type type = value.GetType();
			if (type.IsValueType || value is string) return value;
			if (depth > 7 || value is Delegate) return Skip;
			if (value is Array) {
				Array a = (Array)value;
				if (a.Rank != 1) return Skip;
				Array r = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) {
					object e = CopyValue(a.GetValue(i), map, depth + 1);
					r.SetValue(e == Skip ? null : e, i);
				}
				return r;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				IList r = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)value) {
					object c = CopyValue(e, map, depth + 1);
					r.Add(c == Skip ? null : c);
				}
				return r;
			}
			// Dictionaries are copied into the clone here; Unity does not serialize dictionary
			// fields, so a Unity clone keeps whatever its own field initializer gives.
			if (value is IDictionary && type.GetConstructor(Type.EmptyTypes) != null) {
				IDictionary r = (IDictionary)Activator.CreateInstance(type);
				foreach (DictionaryEntry e in (IDictionary)value) {
					object k = CopyValue(e.Key, map, depth + 1), c = CopyValue(e.Value, map, depth + 1);
					r[k == Skip ? e.Key : k] = c == Skip ? null : c;
				}
				return r;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && (type.Namespace == null || !type.Namespace.StartsWith("System"))) {
				object r = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
				CopyFields(value, r, type, map, depth + 1);
				return r;
			}
			return Skip;
		}
	}
}
