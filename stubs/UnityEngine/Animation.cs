using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		public bool Play() { throw new NotImplementedException(); }
	}
}
