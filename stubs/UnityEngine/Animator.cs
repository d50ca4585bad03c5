using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public float speed { get; set; }
		public void SetInteger(string name, int value) { throw new NotImplementedException(); }
		public int GetInteger(string name) { throw new NotImplementedException(); }
		public void SetTrigger(string name) { throw new NotImplementedException(); }
		public static int StringToHash(string name) { throw new NotImplementedException(); }
	}
}
