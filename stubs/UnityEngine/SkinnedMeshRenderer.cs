using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
		public SkinQuality quality { get; set; }
	}
}
