using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class TweenAlpha : UITweener
{
	public static TweenAlpha Begin(GameObject go, float duration, float alpha) { throw new NotImplementedException(); }
}
