// Stand-in for UnityEngine.Time (Unity engine): frame time, advanced only by Engine.Step.
namespace UnityEngine {
	public static class Time {
		static double now;
		static double realNow;

		public static float time { get { return (float)now; } }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get { return (float)realNow; } }
		public static int frameCount { get; internal set; }

		internal static void Advance(float dt) {
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			now += deltaTime;
			// realtimeSinceStartup is the sum of step lengths, not wall-clock time as in Unity.
			realNow += dt;
		}

		internal static double exactTime { get { return now; } }

		internal static void Reset() {
			now = realNow = 0;
			deltaTime = unscaledDeltaTime = 0f;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
