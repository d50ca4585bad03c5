using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}
}
