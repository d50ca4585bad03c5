using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class EndScreenManager
{
	public static EndScreenManager instance { get; set; }
	public FixCameraFollow fixCameraFollow { get; set; }
	public bool didWin { get; set; }
	public void StartWinCoroutine() { throw new NotImplementedException(); }
	public void StartLoseCoroutine() { throw new NotImplementedException(); }
	public void StartArenaWinCoroutine() { throw new NotImplementedException(); }
	public void StartArenaLoseCoroutine() { throw new NotImplementedException(); }
}
