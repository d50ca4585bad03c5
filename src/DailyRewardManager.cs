using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class DailyRewardManager : MonoBehaviour
{
	public bool isShown { get; set; }
	public bool WillShowDailyRewardPopup() { throw new NotImplementedException(); }
}
