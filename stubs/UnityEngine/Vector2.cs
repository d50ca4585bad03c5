using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;
		public Vector2(float x, float y) { }
		public float magnitude { get; set; }
		public static Vector2 zero { get; set; }
		public static Vector2 operator -(Vector2 a, Vector2 b) { throw new NotImplementedException(); }
		public static implicit operator Vector2(Vector3 v) { throw new NotImplementedException(); }
	}
}
