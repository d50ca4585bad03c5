using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public bool allowSceneActivation { get; set; }
		public float progress { get; set; }
		public bool isDone { get; set; }
	}
}
