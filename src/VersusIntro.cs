using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class VersusIntro
{
	public static VersusIntro instance { get; set; }
	public void StartIntro(Action onFinished) { throw new NotImplementedException(); }
}
