using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class FightClubManager
{
	public static FightClubManager instance { get; set; }
	public int selectedButtonIndex { get; set; }
	public bool showNotice { get; set; }
	public bool showNoticeTempValue { get; set; }
	public GameObject notice { get; set; }
	public void ShadeUnselectedButtons() { throw new NotImplementedException(); }
}
