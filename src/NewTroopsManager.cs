using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class NewTroopsManager
{
	public static NewTroopsManager instance { get; set; }
	public void Recruit(NewTroop troop) { throw new NotImplementedException(); }
	public void SellTroop(NewTroop troop) { throw new NotImplementedException(); }
}
