// Stand-in for UnityEngine.MonoBehaviour (Unity engine): base of game scripts; coroutines and print.
using System.Collections;
using System.Reflection;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

		// Finds the IEnumerator method by name (private too) and runs it with the optional argument.
		public Coroutine StartCoroutine(string methodName, object value = null) {
			foreach (MethodInfo m in Engine.Methods(GetType(), methodName)) {
				if (!typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) continue;
				int n = m.GetParameters().Length;
				IEnumerator routine = (IEnumerator)Engine.Call(this, m, n == 0 ? null : new object[] { value });
				return routine == null ? null : Engine.StartCoroutine(this, routine, methodName);
			}
			// as in Unity, a method of that name that is no coroutine is just called once
			MethodInfo[] found = Engine.Methods(GetType(), methodName);
			if (found.Length > 0) {
				Engine.Call(this, found[0], found[0].GetParameters().Length == 0 ? null : new object[] { value });
				return null;
			}
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}

		public void StopCoroutine(IEnumerator routine) {
			foreach (Coroutine c in Engine.coroutines) {
				if (ReferenceEquals(c.owner, this) && c.routine == routine) c.done = true;
			}
		}

		// Stops the coroutines started by this name.
		public void StopCoroutine(string methodName) {
			foreach (Coroutine c in Engine.coroutines) {
				if (ReferenceEquals(c.owner, this) && c.method == methodName) c.done = true;
			}
		}

		public void StopCoroutine(Coroutine routine) {
			if (!ReferenceEquals(routine, null) && ReferenceEquals(routine.owner, this)) routine.done = true;
		}

		public void StopAllCoroutines() { Engine.StopCoroutines(this); }

		public static void print(object message) { Debug.Log(message); }
	}
}
