using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class UpgradesScreenManager
{
	public static UpgradesScreenManager instance { get; set; }
	public void ShowUpgradeCategoriesCoroutine() { throw new NotImplementedException(); }
	public void HideUpgradeCategoriesCoroutine() { throw new NotImplementedException(); }
}
