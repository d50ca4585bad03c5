using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class StatDefaults
{
	public float GetUpgradeStatValue(int level) { throw new NotImplementedException(); }
	public float GetCostValue(int level) { throw new NotImplementedException(); }
}
