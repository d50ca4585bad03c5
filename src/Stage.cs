using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class Stage
{
	public string sceneName { get; set; }
	public int enemyCount { get; set; }
	public bool isLeader { get; set; }
	public int areaIndex { get; set; }
}
