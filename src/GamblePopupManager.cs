using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class GamblePopupManager
{
	public static GamblePopupManager instance { get; set; }
	public void HidePopup() { throw new NotImplementedException(); }
	public void ShowGenericOKPopup(string title, string message, Color color, float delay) { throw new NotImplementedException(); }
	public void ShowGenericYesNoPopup(string title, string message, Action onYes, Action onNo, Action onClosed, Color color, float delay) { throw new NotImplementedException(); }
}
