using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Resources
	{
		public static Object Load(string path) { throw new NotImplementedException(); }
		public static Object Load(string path, Type systemTypeInstance) { throw new NotImplementedException(); }
		public static T Load<T>(string path) where T : Object { throw new NotImplementedException(); }
	}
}
