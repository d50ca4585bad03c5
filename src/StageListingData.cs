using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class StageListingData
{
	public static StageListingData instance { get; set; }
	public Stage GetCurrentStage() { throw new NotImplementedException(); }
}
