using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }
		public static Object Instantiate(Object original) { throw new NotImplementedException(); }
		public static T Instantiate<T>(T original) where T : Object { throw new NotImplementedException(); }
		public static void Destroy(Object obj) { throw new NotImplementedException(); }
		public static Object FindObjectOfType(Type type) { throw new NotImplementedException(); }
		public static implicit operator bool(Object exists) { throw new NotImplementedException(); }
		public static bool operator ==(Object x, Object y) { throw new NotImplementedException(); }
		public static bool operator !=(Object x, Object y) { throw new NotImplementedException(); }
	}
}
