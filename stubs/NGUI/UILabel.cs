using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class UILabel : UIWidget
{
	public string text { get; set; }
	public int fontSize { get; set; }
}
