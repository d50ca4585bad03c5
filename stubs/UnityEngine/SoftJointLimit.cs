using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct SoftJointLimit
	{
		public float limit { get; set; }
		public float bounciness { get; set; }
		public float contactDistance { get; set; }
	}
}
