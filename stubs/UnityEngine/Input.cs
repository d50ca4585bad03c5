using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Input
	{
		public static bool GetMouseButtonDown(int button) { throw new NotImplementedException(); }
		public static bool GetMouseButtonUp(int button) { throw new NotImplementedException(); }
		public static bool GetKeyDown(KeyCode key) { throw new NotImplementedException(); }
		public static int touchCount { get; set; }
		public static Touch GetTouch(int index) { throw new NotImplementedException(); }
		public static Vector3 mousePosition { get; set; }
	}
}
