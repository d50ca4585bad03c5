using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class UIWidget : UIRect
{
	public float alpha { get; set; }
	public Color color { get; set; }
	public int height { get; set; }
	public UIWidget.AspectRatioSource keepAspectRatio { get; set; }
	public void MakePixelPerfect() { throw new NotImplementedException(); }
	public enum AspectRatioSource
	{
		Free,
		BasedOnHeight,
	}
}
