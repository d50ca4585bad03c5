// Stand-in for Unity's Debug: the log goes to standard output, each line prefixed with its level.
using System;

namespace UnityEngine
{
	public class Debug
	{
		public static void Log(object message) { Write("[Log] ", message); }
		public static void Log(object message, Object context) { Write("[Log] ", message); }
		public static void LogWarning(object message) { Write("[Warning] ", message); }
		public static void LogWarning(object message, Object context) { Write("[Warning] ", message); }
		public static void LogError(object message) { Write("[Error] ", message); }
		public static void LogError(object message, Object context) { Write("[Error] ", message); }
		public static void DrawLine(Vector3 start, Vector3 end) { }

		static void Write(string level, object message) { Console.WriteLine(level + (message == null ? "Null" : message.ToString())); }
	}
}
