using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Light : Behaviour
	{
		public LightType type { get; set; }
	}
}
