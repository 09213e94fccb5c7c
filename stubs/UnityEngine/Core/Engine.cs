// Stand-in-only engine loop (not Unity API): steps frames, sends script messages, runs coroutines, destroys objects and loads scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public static event Action<string> sceneLoaded;
		public static bool isLoading;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> live = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Component> startQueue = new List<Component>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<double, Object>> timedDestroy = new List<KeyValuePair<double, Object>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static string pendingLoad;
		static double fixedTime;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void LoadScene(string name) { Load(name); }

		internal static void LoadLevel(string name) { pendingLoad = name; }

		public static GameObject NewPrefab(string name) {
			GameObject go = new GameObject(name);
			MakeAsset(go);
			return go;
		}

		// Runs one frame.
		public static void Step(float deltaTime) {
			Time.Advance(deltaTime);
			RunStarts();
			float frameDelta = Time.deltaTime;
			fixedTime += frameDelta;
			// Runs as many fixed steps as the elapsed time covers, with no cap; Unity limits
			// catch-up per frame through Time.maximumDeltaTime.
			while (Time.fixedDeltaTime > 0f && fixedTime >= Time.fixedDeltaTime - 1e-6) {
				fixedTime -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast(FixedUpdate);
				Physics2D.Step(Time.fixedDeltaTime);
				RunCoroutines(1);
			}
			Time.deltaTime = frameDelta;
			Broadcast(Update);
			RunCoroutines(0);
			Broadcast(LateUpdate);
			RunCoroutines(2);
			Input.EndFrame();
			for (int i = 0; i < timedDestroy.Count; i++) {
				if (timedDestroy[i].Key <= Time.exactTime + 1e-4) {
					pendingDestroy.Add(timedDestroy[i].Value);
					timedDestroy.RemoveAt(i--);
				}
			}
			while (pendingDestroy.Count > 0) {
				Object[] batch = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
			Compact();
			if (pendingLoad != null) {
				string name = pendingLoad;
				pendingLoad = null;
				Load(name);
			}
		}

		// Destroys every scene object (DontDestroyOnLoad ones too) without messages and clears the frame state.
		public static void Reset() {
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component c in go.components) {
					c.destroyed = true;
					c.isLive = false;
				}
			}
			objects.Clear();
			live.Clear();
			coroutines.Clear();
			startQueue.Clear();
			pendingDestroy.Clear();
			timedDestroy.Clear();
			pendingLoad = null;
			isLoading = false;
			fixedTime = 0;
			Time.Reset();
			Physics2D.Reset();
			Input.Reset();
			Application.Reset();
			Screen.SetResolution(1920, 1080, true);
			Cursor.visible = true;
		}

		static void Load(string name) {
			Action build;
			if (!scenes.TryGetValue(name, out build)) {
				Debug.LogError("Scene '" + name + "' couldn't be loaded: no builder is registered for it.");
				return;
			}
			foreach (GameObject go in objects.ToArray()) {
				if (!go.destroyed && go.transform.m_Parent == null && !go.dontDestroy) DestroyNow(go);
			}
			Compact();
			Application.loadedLevelName = name;
			isLoading = true;
			try {
				build();
			} finally {
				isLoading = false;
			}
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.m_Parent == null) RefreshTree(go);
			}
			if (sceneLoaded != null) sceneLoaded(name);
		}

		internal static void MakeAsset(GameObject go) {
			foreach (GameObject g in Tree(go)) {
				g.isAsset = true;
				objects.Remove(g);
				foreach (Component c in g.components) {
					live.Remove(c);
					c.isLive = false;
				}
			}
		}

		internal static void Reparented(GameObject go) {
			Transform parent = go.transform.m_Parent;
			if (!go.isAsset && parent != null && parent.gameObject.isAsset) MakeAsset(go);
			else RefreshTree(go);
		}

		static List<GameObject> Tree(GameObject go) {
			List<GameObject> list = new List<GameObject>();
			Collect(go.transform, list);
			return list;
		}

		static void Collect(Transform t, List<GameObject> list) {
			list.Add(t.gameObject);
			foreach (Transform child in t.children) Collect(child, list);
		}

		// Brings the object's components in line with its activity: Awake once, OnEnable/OnDisable on changes.
		internal static void RefreshTree(GameObject go) {
			if (go.isAsset || go.destroyed) return;
			foreach (GameObject g in Tree(go)) {
				foreach (Component c in g.components.ToArray()) Refresh(c);
			}
		}

		internal static void Refresh(Component c) {
			GameObject go = c.m_GameObject;
			if (c.destroyed || go.isAsset || c is Transform) return;
			if (!c.awoken && !isLoading && go.activeInHierarchy) {
				c.awoken = true;
				Send(c, Awake);
			}
			bool active = go.activeInHierarchy;
			bool on = active && c.awoken && c.enabledSelf && !c.destroyed;
			if (on && !c.isLive) {
				c.isLive = true;
				Send(c, OnEnable);
				if (!c.started) startQueue.Add(c);
			} else if (!on && c.isLive) {
				c.isLive = false;
				Send(c, OnDisable);
			}
			if (!active) StopCoroutines(c);
		}

		static void RunStarts() {
			while (startQueue.Count > 0) {
				Component[] batch = startQueue.ToArray();
				startQueue.Clear();
				foreach (Component c in batch) {
					if (c.isLive && !c.started && !c.destroyed) {
						c.started = true;
						Send(c, Start);
					}
				}
			}
		}

		static void Broadcast(int message) {
			foreach (Component c in live.ToArray()) {
				if (c.isLive && c.started) Send(c, message);
			}
		}

		internal static void Destroy(Object obj, float t) {
			if (ReferenceEquals(obj, null)) return;
			if (t > 0f) timedDestroy.Add(new KeyValuePair<double, Object>(Time.exactTime + t, obj));
			else pendingDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj) {
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null) {
				if (go.isAsset) return;
				List<GameObject> tree = Tree(go);
				foreach (GameObject g in tree) {
					foreach (Component c in g.components.ToArray()) TurnOff(c);
				}
				foreach (GameObject g in tree) {
					foreach (Component c in g.components.ToArray()) {
						if (c.awoken) Send(c, OnDestroy);
					}
				}
				foreach (GameObject g in tree) {
					g.destroyed = true;
					foreach (Component c in g.components) c.destroyed = true;
				}
				Transform parent = go.transform.m_Parent;
				if (!ReferenceEquals(parent, null)) parent.children.Remove(go.transform);
			} else if (comp != null) {
				// Destroying a Transform is silently ignored here; Unity logs an error and tells
				// the caller to destroy the game object instead.
				if (comp is Transform || comp.m_GameObject.isAsset) return;
				TurnOff(comp);
				if (comp.awoken) Send(comp, OnDestroy);
				comp.destroyed = true;
				comp.m_GameObject.components.Remove(comp);
			} else {
				obj.destroyed = true;
			}
		}

		static void TurnOff(Component c) {
			if (c.isLive) {
				c.isLive = false;
				Send(c, OnDisable);
			}
			StopCoroutines(c);
		}

		static void Compact() {
			objects.RemoveAll(g => g.destroyed);
			live.RemoveAll(c => c.destroyed);
			coroutines.RemoveAll(co => co.done);
		}

		// Script messages, found by reflection (public or private, base classes too) and cached per type.
		const int Awake = 0, OnEnable = 1, Start = 2, Update = 3, FixedUpdate = 4, LateUpdate = 5, OnDisable = 6, OnDestroy = 7;
		static readonly string[] messageNames = { "Awake", "OnEnable", "Start", "Update", "FixedUpdate", "LateUpdate", "OnDisable", "OnDestroy" };
		static readonly Dictionary<Type, MethodInfo[]> messageTables = new Dictionary<Type, MethodInfo[]>();
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> methodCache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

		internal static MethodInfo[] Methods(Type type, string name) {
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo[] found;
			if (!methodCache.TryGetValue(key, out found)) {
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(Component); t = t.BaseType) {
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
					}
				}
				methodCache[key] = found = list.ToArray();
			}
			return found;
		}

		static void Send(Component c, int message) {
			MethodInfo[] table;
			if (!messageTables.TryGetValue(c.GetType(), out table)) {
				table = new MethodInfo[messageNames.Length];
				for (int i = 0; i < table.Length; i++) {
					table[i] = Array.Find(Methods(c.GetType(), messageNames[i]), m => m.GetParameters().Length == 0);
				}
				messageTables[c.GetType()] = table;
			}
			if (table[message] != null) Run(c, table[message], null);
		}

		// SendMessage to one component: the first method of that name taking nothing or the value.
		internal static bool Deliver(Component c, string name, object value) {
			foreach (MethodInfo m in Methods(c.GetType(), name)) {
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) {
					Run(c, m, null);
					return true;
				}
				Type p = ps[0].ParameterType;
				if (value == null ? !p.IsValueType : p.IsInstanceOfType(value)) {
					Run(c, m, new object[] { value });
					return true;
				}
			}
			return false;
		}

		// A message returning IEnumerator runs as a coroutine (as Unity's Start may).
		static void Run(Component c, MethodInfo m, object[] args) {
			// Any message or SendMessage target that returns an IEnumerator is started as a
			// coroutine, Update included; Unity allows this for Start but reports an error for
			// Update.
			IEnumerator routine = Call(c, m, args) as IEnumerator;
			MonoBehaviour mb = c as MonoBehaviour;
			if (routine != null && mb != null && !c.destroyed) StartCoroutine(mb, routine, null);
		}

		// An exception in a script is printed and the frame goes on, as in Unity.
		internal static object Call(object target, MethodInfo m, object[] args) {
			try {
				return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			} catch (Exception e) {
				Report(e);
				return null;
			}
		}

		internal static void Report(Exception e) {
			string[] lines = e.ToString().Split('\n');
			// Only the first two lines of the exception text are printed; Unity's console keeps
			// the full stack trace.
			Console.Out.WriteLine("Exception: " + lines[0].Trim() + (lines.Length > 1 ? " " + lines[1].Trim() : ""));
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method) {
			if (routine == null) return null;
			GameObject go = owner.m_GameObject;
			if (owner.destroyed || go.isAsset || !go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + go.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine, method = method };
			co.stack.Push(routine);
			coroutines.Add(co);
			Resume(co);
			return co;
		}

		// Runs the coroutine up to its next yield; a yielded IEnumerator runs nested, the outer one goes on when it ends;
		// coroutines waiting for this one go on as soon as it ends.
		static void Resume(Coroutine co) {
			while (!co.done) {
				if (co.stack.Count == 0) {
					co.done = true;
					foreach (Coroutine waiting in coroutines.ToArray()) {
						if (waiting.wait == co && !waiting.done) Resume(waiting);
					}
					return;
				}
				IEnumerator top = co.stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					string[] lines = e.ToString().Split('\n');
					Console.Out.WriteLine("Exception: " + lines[0].Trim() + (lines.Length > 1 ? " " + lines[1].Trim() : ""));
					co.done = true;
					return;
				}
				if (co.done) return;
				if (!more) {
					co.stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) {
					co.stack.Push((IEnumerator)y);
					continue;
				}
				co.wait = y;
				co.frame = Time.frameCount;
				if (y is WaitForSeconds) co.resumeAt = Time.exactTime + ((WaitForSeconds)y).seconds;
				return;
			}
		}

		// phase 0: after Update (null, numbers, WaitForSeconds, Coroutine); 1: after a fixed step; 2: end of frame.
		static void RunCoroutines(int phase) {
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done) continue;
				object w = co.wait;
				bool ready;
				if (w is WaitForEndOfFrame) ready = phase == 2;
				else if (w is WaitForFixedUpdate) ready = phase == 1;
				else if (phase != 0) ready = false;
				else if (w is WaitForSeconds) ready = co.frame < Time.frameCount && Time.exactTime + 1e-4 >= co.resumeAt;
				else if (w is Coroutine) ready = ((Coroutine)w).done;
				else ready = co.frame < Time.frameCount;
				if (ready) Resume(co);
			}
			coroutines.RemoveAll(co => co.done);
		}

		internal static void StopCoroutines(Component owner) {
			foreach (Coroutine co in coroutines) {
				if (ReferenceEquals(co.owner, owner)) co.done = true;
			}
		}
	}
}
