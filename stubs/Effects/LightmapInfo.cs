using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

namespace S3Lightmaps
{
	public class LightmapInfo : MonoBehaviour
	{
		public bool hasInfo { get; set; }
	}
}
