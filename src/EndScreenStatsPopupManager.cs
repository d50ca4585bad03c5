using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class EndScreenStatsPopupManager
{
	public static EndScreenStatsPopupManager instance { get; set; }
	public bool WillRecruitNewTroop() { throw new NotImplementedException(); }
	public void StartStatsPopupAnimation() { throw new NotImplementedException(); }
}
