using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class TeamManager
{
	public static TeamManager instance { get; set; }
	public bool hasBeenSaved { get; set; }
	public TeamMemberEntry lastSelectedMember { get; set; }
	public void Save() { throw new NotImplementedException(); }
	public void SaveChanges() { throw new NotImplementedException(); }
}
