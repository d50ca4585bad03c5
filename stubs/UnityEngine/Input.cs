using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Input
	{
		// Host side: the key is down for the next frame only.
		public static void SimulateKeyDown(KeyCode key) { throw new NotImplementedException(); }
		// Host side: mouse button down or up at a screen position, for the next frame only.
		public static void SimulateMouse(int button, bool down, Vector3 position) { throw new NotImplementedException(); }
		public static bool GetMouseButtonDown(int button) { throw new NotImplementedException(); }
		public static bool GetMouseButtonUp(int button) { throw new NotImplementedException(); }
		public static bool GetKeyDown(KeyCode key) { throw new NotImplementedException(); }
		public static int touchCount { get; set; }
		public static Touch GetTouch(int index) { throw new NotImplementedException(); }
		public static Vector3 mousePosition { get; set; }
	}
}
