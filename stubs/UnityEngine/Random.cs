// Stand-in for Unity's Random: seeded with InitState; float ranges include both ends, int ranges exclude max.
using System;

namespace UnityEngine
{
	public class Random
	{
		static System.Random random = new System.Random();

		public static void InitState(int seed) { random = new System.Random(seed); }
		public static float value { get { return (float)(random.Next(0, int.MaxValue) / (double)(int.MaxValue - 1)); } }
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static int Range(int min, int max)
		{
			if (max == min)
				return min;
			return max > min ? random.Next(min, max) : random.Next(max + 1, min + 1);
		}
	}
}
