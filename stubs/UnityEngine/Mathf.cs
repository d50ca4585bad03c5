using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
		public static float Abs(float f) { throw new NotImplementedException(); }
		public static int RoundToInt(float f) { throw new NotImplementedException(); }
		public static int FloorToInt(float f) { throw new NotImplementedException(); }
		public static float Floor(float f) { throw new NotImplementedException(); }
		public static float Round(float f) { throw new NotImplementedException(); }
		public static float Clamp(float value, float min, float max) { throw new NotImplementedException(); }
		public static int Clamp(int value, int min, int max) { throw new NotImplementedException(); }
		public static float Clamp01(float value) { throw new NotImplementedException(); }
		public static float Lerp(float a, float b, float t) { throw new NotImplementedException(); }
		public static int Min(int a, int b) { throw new NotImplementedException(); }
		public static float Min(float a, float b) { throw new NotImplementedException(); }
		public static int Max(int a, int b) { throw new NotImplementedException(); }
	}
}
