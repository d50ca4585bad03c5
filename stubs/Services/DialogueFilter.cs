using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class DialogueFilter
{
	public static DialogueFilter Instance { get; set; }
	public bool FilterName(string name) { throw new NotImplementedException(); }
}
