// Stand-in for UnityEngine.Events (Unity engine): UnityAction, UnityEvent and UnityEvent<T0> with code listeners and persistent (target + method) calls.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	// What the inspector stores for one listener: a target object, a method name and an optional fixed argument.
	// Being a serialized class, Instantiate copies it and points a target inside the cloned hierarchy at the copy.
	[Serializable]
	public class PersistentCall {
		public Object target;
		public string methodName;
		public Object objectArgument;
		public object valueArgument;
		public bool hasArgument;
	}

	[Serializable]
	public abstract class UnityEventBase {
		[SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

		// Stand-in only: what the editor does when a listener is wired in the inspector (the host wires scenes and prefabs with it).
		public void AddPersistentListener(Object target, string methodName) {
			Calls().Add(new PersistentCall { target = target, methodName = methodName });
		}

		public void AddPersistentListener(Object target, string methodName, object argument) {
			PersistentCall call = new PersistentCall { target = target, methodName = methodName, hasArgument = true };
			if (argument is Object) {
				call.objectArgument = (Object)argument;
			} else {
				call.valueArgument = argument;
			}
			Calls().Add(call);
		}

		List<PersistentCall> Calls() {
			if (m_PersistentCalls == null) {
				m_PersistentCalls = new List<PersistentCall>();
			}
			return m_PersistentCalls;
		}

		// Calls every persistent listener; dynamicArg is the event's own argument (for UnityEvent<T0>), if any.
		protected void InvokePersistent(bool hasDynamic, object dynamicArg) {
			foreach (PersistentCall call in Calls().ToArray()) {
				if (call.target == null || string.IsNullOrEmpty(call.methodName)) {
					continue;
				}
				object arg = null;
				bool hasArg = true;
				if (call.hasArgument) {
					arg = call.objectArgument != null ? call.objectArgument : call.valueArgument;
				} else if (hasDynamic) {
					arg = dynamicArg;
				} else {
					hasArg = false;
				}
				MethodInfo method = FindMethod(call.target.GetType(), call.methodName, hasArg, arg);
				if (method == null && hasArg && !call.hasArgument) {
					hasArg = false;
					method = FindMethod(call.target.GetType(), call.methodName, false, null);
				}
				if (method == null) {
					Debug.LogError("UnityEvent: no method " + call.methodName + " on " + call.target.GetType().Name);
					continue;
				}
				ParameterInfo[] ps = method.GetParameters();
				object[] args = new object[ps.Length];
				if (ps.Length == 1) {
					args[0] = hasArg ? arg : (ps[0].HasDefaultValue ? ps[0].DefaultValue : null);
				}
				try {
					method.Invoke(call.target, args);
				} catch (TargetInvocationException e) {
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
		}

		static MethodInfo FindMethod(Type type, string name, bool hasArg, object arg) {
			for (Type t = type; t != null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name != name) {
						continue;
					}
					ParameterInfo[] ps = m.GetParameters();
					if (hasArg && ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) {
						return m;
					}
					if (!hasArg && (ps.Length == 0 || (ps.Length == 1 && ps[0].IsOptional))) {
						return m;
					}
				}
			}
			return null;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase {
		[NonSerialized] private List<UnityAction> m_Calls;

		public void AddListener(UnityAction call) {
			if (m_Calls == null) {
				m_Calls = new List<UnityAction>();
			}
			m_Calls.Add(call);
		}

		public void RemoveListener(UnityAction call) {
			if (m_Calls != null) {
				// Only the first matching registration is removed; Unity removes every
				// registration of the same target and method.
				m_Calls.Remove(call);
			}
		}

		public void RemoveAllListeners() {
			m_Calls = null;
		}

		public void Invoke() {
			InvokePersistent(false, null);
			if (m_Calls != null) {
				foreach (UnityAction call in m_Calls.ToArray()) {
					call();
				}
			}
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase {
		[NonSerialized] private List<UnityAction<T0>> m_Calls;

		public void AddListener(UnityAction<T0> call) {
			if (m_Calls == null) {
				m_Calls = new List<UnityAction<T0>>();
			}
			m_Calls.Add(call);
		}

		public void RemoveListener(UnityAction<T0> call) {
			if (m_Calls != null) {
				// Only the first matching registration is removed; Unity removes every
				// registration of the same target and method.
				m_Calls.Remove(call);
			}
		}

		public void RemoveAllListeners() {
			m_Calls = null;
		}

		public void Invoke(T0 arg0) {
			InvokePersistent(true, arg0);
			if (m_Calls != null) {
				foreach (UnityAction<T0> call in m_Calls.ToArray()) {
					call(arg0);
				}
			}
		}
	}
}
