using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Stand-in for Unity's player: the host program and the tests drive the frames through this class.
	public static class PlayerLoop
	{
		// Destroys every object (DontDestroyOnLoad ones too), forgets scene builders and prefabs, resets time.
		public static void Reset() { throw new NotImplementedException(); }
		// Application.LoadLevel(name) destroys the scene's objects and calls this builder.
		public static void RegisterScene(string name, Action build) { throw new NotImplementedException(); }
		// Resources.Load(path) of a GameObject returns the (inactive, out-of-scene) prefab this factory builds.
		public static void RegisterPrefab(string path, Func<GameObject> factory) { throw new NotImplementedException(); }
		// One frame: pending Starts, Update, coroutines, LateUpdate, end-of-frame coroutines, then destroys.
		public static void Frame() { throw new NotImplementedException(); }
		// Frames for that long in unscaled time.
		public static void Run(float seconds) { throw new NotImplementedException(); }
		// Frames until the condition holds (true) or maxSeconds of unscaled time pass (false).
		public static bool RunUntil(Func<bool> condition, float maxSeconds) { throw new NotImplementedException(); }
		// Every GameObject of the loaded scenes (DontDestroyOnLoad ones too), active or not, in creation order.
		public static IEnumerable<GameObject> SceneObjects() { throw new NotImplementedException(); }
		public static int frameCount { get { throw new NotImplementedException(); } }
	}
}
