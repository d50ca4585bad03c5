using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Quaternion
	{
		public static Quaternion identity { get; set; }
		public static Quaternion Euler(float x, float y, float z) { throw new NotImplementedException(); }
		public static Quaternion Euler(Vector3 euler) { throw new NotImplementedException(); }
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) { throw new NotImplementedException(); }
	}
}
