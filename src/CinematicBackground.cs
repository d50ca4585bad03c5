using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class CinematicBackground : MonoBehaviour
{
	public bool isTransitioning { get; set; }
	public void StartTransitionInFade(Transform focus) { throw new NotImplementedException(); }
	public void StartTransitionOut(Transform focus) { throw new NotImplementedException(); }
}
