using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class AdManager
{
	public static AdManager Instance { get; set; }
	public bool CanShowAds() { throw new NotImplementedException(); }
	public void ShowAds() { throw new NotImplementedException(); }
}
