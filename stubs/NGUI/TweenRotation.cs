using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class TweenRotation : UITweener
{
	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot) { throw new NotImplementedException(); }
}
