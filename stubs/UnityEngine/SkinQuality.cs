using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SkinQuality
	{
		Bone4,
	}
}
