using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Vector3 WorldToScreenPoint(Vector3 position) { throw new NotImplementedException(); }
		public static Camera main { get; set; }
		public Vector3 WorldToViewportPoint(Vector3 position) { throw new NotImplementedException(); }
		public Ray ScreenPointToRay(Vector3 pos) { throw new NotImplementedException(); }
	}
}
