using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class PromotionManager
{
	public static PromotionManager instance { get; set; }
	public static Promotion currentPromotion { get; set; }
	public void ResetTimer() { throw new NotImplementedException(); }
	public bool WillShowPromotionPopup() { throw new NotImplementedException(); }
	public bool CheckPromoIfAvailable() { throw new NotImplementedException(); }
}
