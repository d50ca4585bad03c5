using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; }
		public Material sharedMaterial { get; set; }
		public Material[] sharedMaterials { get; set; }
		public bool isVisible { get; set; }
		public bool receiveShadows { get; set; }
		public int sortingOrder { get; set; }
	}
}
