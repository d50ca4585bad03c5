using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class ProtectCameraFromWallClip : MonoBehaviour
{
	public float fpsDistance { get; set; }
	public bool FPS { get; set; }
}
