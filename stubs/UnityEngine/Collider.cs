using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public Bounds bounds { get; }
		public bool enabled { get; set; }
		public bool isTrigger { get; set; }
	}
}
