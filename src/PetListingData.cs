using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class PetListingData
{
	public static PetListingData instance { get; set; }
	public Companion GetPetByID(string petId) { throw new NotImplementedException(); }
}
