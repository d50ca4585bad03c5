using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class StorePopupController
{
	public static StorePopupController instance { get; set; }
	public void EnableGoldSales(bool enable) { throw new NotImplementedException(); }
}
