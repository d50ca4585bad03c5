using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class HeaderScript : MonoBehaviour
{
	public static HeaderScript instance { get; set; }
	public void UpdateCash() { throw new NotImplementedException(); }
	public void UpdateHeaderDisplay() { throw new NotImplementedException(); }
	public void EnableHeaderButtons(bool enable) { throw new NotImplementedException(); }
	public void EnableHeaderItems(bool enable) { throw new NotImplementedException(); }
}
