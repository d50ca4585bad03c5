using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class PetManager
{
	public static PetManager instance { get; set; }
	public void ShowPetPanel() { throw new NotImplementedException(); }
	public void HidePetPanel() { throw new NotImplementedException(); }
}
