using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class MultiplayerManager
{
	public static MultiplayerManager instance { get; set; }
	public static bool isMultiplayer { get; set; }
	public Opponent selectedOpponent { get; set; }
}
