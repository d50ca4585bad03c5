using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class SpecialController
{
	public bool enableSpecialGlowEmission { get; set; }
	public ParticleSystem specialGlowEffect { get; set; }
}
