// Stand-in for Unity's yield instructions: Coroutine, WaitForSeconds, WaitForEndOfFrame, AsyncOperation.
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	// A running coroutine; yielding it waits until it ends.
	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal object wait;
		internal int waitFrame;
		internal double waitUntil;
		internal bool done;
		internal Coroutine() { }
	}

	// Waits that many seconds of scaled time.
	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// Waits until the end of the frame, after LateUpdate.
	public class WaitForEndOfFrame : YieldInstruction
	{
		public WaitForEndOfFrame() { }
	}

	// A scene loading in the background (Application.LoadLevelAsync): progress rises to 0.9 over three frames,
	// then, once allowSceneActivation is true, the scene loads at the end of that frame and isDone becomes true.
	public class AsyncOperation : YieldInstruction
	{
		internal string sceneName;
		public bool allowSceneActivation { get; set; } = true;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}
}
