using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class TeamMemberSwitchController
{
	public static TeamMemberSwitchController instance { get; set; }
	public bool isSwitching { get; set; }
}
