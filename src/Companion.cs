using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class Companion
{
	public float attack { get; set; }
	public float defence { get; set; }
	public float health { get; set; }
	public float stamina { get; set; }
	public float loyalty { get; set; }
	public float bravery { get; set; }
}
