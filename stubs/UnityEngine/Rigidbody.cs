using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
		public float mass { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public void AddForce(Vector3 force, ForceMode mode) { throw new NotImplementedException(); }
	}
}
