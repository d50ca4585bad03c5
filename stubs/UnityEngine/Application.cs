// Stand-in for Unity's Application (the Unity 5 scene API): scenes come from the builders the host registers
// with PlayerLoop.RegisterScene.
using System;

namespace UnityEngine
{
	public class Application
	{
		// Loads at once, or at the end of the frame when called during one (as Unity does).
		public static void LoadLevel(string levelName) { PlayerLoop.LoadLevel(levelName); }
		public static AsyncOperation LoadLevelAsync(string levelName) { return PlayerLoop.LoadLevelAsync(levelName); }
		public static string loadedLevelName { get; internal set; } = "";
		// Sends OnApplicationQuit to every live MonoBehaviour; the host then ends the program.
		public static void Quit() { PlayerLoop.Quit(); }
	}
}
