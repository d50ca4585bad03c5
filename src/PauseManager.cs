using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class PauseManager
{
	public static PauseManager instance { get; set; }
	public GameObject pauseButton { get; set; }
}
