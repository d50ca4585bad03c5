using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; }
	}
}
