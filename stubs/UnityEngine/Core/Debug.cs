// Stand-in for UnityEngine.Debug (Unity engine): log messages go to standard output.
using System;

namespace UnityEngine {
	public static class Debug {
		public static void Log(object message) { Console.Out.WriteLine(Text(message)); }
		public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + Text(message)); }
		public static void LogError(object message) { Console.Out.WriteLine("Error: " + Text(message)); }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}
}
