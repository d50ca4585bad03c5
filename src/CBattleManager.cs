using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class CBattleManager
{
	public static CBattleManager GetInstance() { throw new NotImplementedException(); }
	public IntroSequenceManager introSequenceManager { get; set; }
	public Transform playerStartingPositionTrans { get; set; }
	public GameAmbience gameAmbience { get; set; }
	public SpecialController specialController { get; set; }
	public float timeScale { get; set; }
}
