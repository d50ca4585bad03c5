using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class Localization
{
	public static string Get(string key) { throw new NotImplementedException(); }
}
