// Stand-in for Unity's Input, Touch, TouchPhase, KeyCode and Screen: the host simulates the mouse, the keys
// and the touches for one frame; the screen is 1280 x 720.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Input
	{
		static readonly bool[] down = new bool[3], up = new bool[3];
		static readonly List<KeyCode> keys = new List<KeyCode>(), nextKeys = new List<KeyCode>();
		static readonly List<(int button, bool down)> nextMouse = new List<(int, bool)>();
		static Vector3 nextMousePosition;
		static Touch[] touches = new Touch[0], nextTouches = new Touch[0];

		// Host side: the key is down for the next frame only.
		public static void SimulateKeyDown(KeyCode key) { nextKeys.Add(key); }

		// Host side: mouse button down or up at a screen position, for the next frame only.
		public static void SimulateMouse(int button, bool down, Vector3 position)
		{
			nextMouse.Add((button, down));
			nextMousePosition = position;
		}

		// Host side: the fingers on the screen for the next frame only.
		public static void SimulateTouches(params Touch[] fingers) { nextTouches = fingers; }

		public static bool GetMouseButtonDown(int button) { return down[button]; }
		public static bool GetMouseButtonUp(int button) { return up[button]; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static Vector3 mousePosition { get; private set; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		internal static void BeginFrame()
		{
			foreach ((int button, bool isDown) in nextMouse)
			{
				if (isDown)
					down[button] = true;
				else
					up[button] = true;
				mousePosition = nextMousePosition;
			}
			keys.AddRange(nextKeys);
			touches = nextTouches;
			nextTouches = new Touch[0];
			nextMouse.Clear();
			nextKeys.Clear();
		}

		internal static void EndFrame()
		{
			Array.Clear(down, 0, 3);
			Array.Clear(up, 0, 3);
			keys.Clear();
			touches = new Touch[0];
		}

		internal static void Reset()
		{
			EndFrame();
			nextMouse.Clear();
			nextKeys.Clear();
			nextTouches = new Touch[0];
			mousePosition = Vector3.zero;
		}
	}

	public struct Touch
	{
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
	}

	public enum TouchPhase
	{
		Moved,
	}

	public enum KeyCode
	{
		Escape = 27,
		E = 101,
	}

	public class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}
}
