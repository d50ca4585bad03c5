using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class DialogManager
{
	public static DialogManager instance { get; set; }
	public bool didFinishBossDialog { get; set; }
	public bool didFinishIntroDialog { get; set; }
	public void StartBossDialog(string characterFirstName) { throw new NotImplementedException(); }
	public void StartIntroDialog(string characterFirstName) { throw new NotImplementedException(); }
	public void SetRootActive(bool active) { throw new NotImplementedException(); }
}
