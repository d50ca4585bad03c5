using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Joint : Component
	{
		public Vector3 anchor { get; set; }
		public Vector3 axis { get; set; }
		public Rigidbody connectedBody { get; set; }
	}
}
