using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { throw new NotImplementedException(); }
		public Coroutine StartCoroutine(string methodName) { throw new NotImplementedException(); }
		public Coroutine StartCoroutine(string methodName, object value) { throw new NotImplementedException(); }
		public void StopCoroutine(string methodName) { throw new NotImplementedException(); }
		public void StopAllCoroutines() { throw new NotImplementedException(); }
		public void Invoke(string methodName, float time) { throw new NotImplementedException(); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { throw new NotImplementedException(); }
	}
}
