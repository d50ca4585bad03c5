using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class TransitionManager
{
	public static TransitionManager instance { get; set; }
	public void TransitionTo(string sceneKey) { throw new NotImplementedException(); }
	public void TransitionTo(string sceneKey, bool flag) { throw new NotImplementedException(); }
	public void FadeCoroutine(float a, float b, float c) { throw new NotImplementedException(); }
}
