using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Application
	{
		public static void LoadLevel(string levelName) { throw new NotImplementedException(); }
		public static AsyncOperation LoadLevelAsync(string levelName) { throw new NotImplementedException(); }
		public static string loadedLevelName { get; set; }
		public static void Quit() { throw new NotImplementedException(); }
	}
}
