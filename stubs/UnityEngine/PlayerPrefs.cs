using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class PlayerPrefs
	{
		public static void DeleteAll() { throw new NotImplementedException(); }
	}
}
