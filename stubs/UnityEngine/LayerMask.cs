using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		public static int NameToLayer(string layerName) { throw new NotImplementedException(); }
	}
}
