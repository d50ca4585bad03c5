// Stand-in for Unity's Time: a fixed frame step of 1/60 s times timeScale.
using System;

namespace UnityEngine
{
	public class Time
	{
		const float step = 1f / 60f;
		internal static double timeValue;
		static int frames;

		public static float timeScale { get; set; } = 1f;
		public static float deltaTime { get { return step * timeScale; } }
		public static float unscaledDeltaTime { get { return step; } }
		/// <summary>
		/// This is read-only here, whereas Unity lets fixedDeltaTime be set.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float time { get { return (float)timeValue; } }
		public static int frameCount { get { return frames; } }

		internal static void Advance()
		{
			frames++;
			timeValue += deltaTime;
		}

		internal static void Reset()
		{
			frames = 0;
			timeValue = 0;
			timeScale = 1f;
		}
	}
}
