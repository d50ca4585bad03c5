// Stand-in for Unity's MonoBehaviour: coroutines (started from an IEnumerator or by method name) and Invoke.
// The player loop (PlayerLoop.cs) finds its messages (Awake, Start, Update, ...) by reflection.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, startQueued;

		public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = (value != null ? PlayerLoop.FindMethod(GetType(), methodName, 1) : null) ?? PlayerLoop.FindMethod(GetType(), methodName, 0) ?? PlayerLoop.FindMethod(GetType(), methodName, 1);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = PlayerLoop.Call(m, this, m.GetParameters().Length == 1 ? new object[] { value } : null) as IEnumerator;
			return PlayerLoop.StartCoroutine(this, routine, methodName);
		}

		// Stops the coroutines of this behaviour started by that method name.
		public void StopCoroutine(string methodName) { PlayerLoop.StopCoroutines(c => c.owner == this && c.methodName == methodName); }
		public void StopCoroutine(IEnumerator routine) { PlayerLoop.StopCoroutines(c => c.owner == this && c.routine == routine); }
		public void StopCoroutine(Coroutine routine) { PlayerLoop.StopCoroutines(c => c.owner == this && c == routine); }
		public void StopAllCoroutines() { PlayerLoop.StopCoroutines(c => c.owner == this); }

		// Calls the method of that name after time seconds (scaled time); repeating ones every repeatRate seconds
		// (0: every frame). Invokes go on while the object is inactive; they end when it is destroyed.
		public void Invoke(string methodName, float time) { PlayerLoop.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { PlayerLoop.AddInvoke(this, methodName, time, repeatRate); }
	}
}
