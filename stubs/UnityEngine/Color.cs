using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Color
	{
		public static Color white { get; set; }
		public static Color black { get; set; }
		public static Color gray { get; set; }
		public static Color yellow { get; set; }
		public static Color red { get; set; }
		public static Color Lerp(Color a, Color b, float t) { throw new NotImplementedException(); }
	}
}
