using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Debug
	{
		public static void Log(object message) { throw new NotImplementedException(); }
		public static void LogError(object message) { throw new NotImplementedException(); }
		public static void LogWarning(object message) { throw new NotImplementedException(); }
		public static void DrawLine(Vector3 start, Vector3 end) { throw new NotImplementedException(); }
	}
}
