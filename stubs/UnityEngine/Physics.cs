using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { throw new NotImplementedException(); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { throw new NotImplementedException(); }
	}
}
