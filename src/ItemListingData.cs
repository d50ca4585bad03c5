using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class ItemListingData
{
	public static ItemListingData instance { get; set; }
	public Item GetSpecificItem(string itemId) { throw new NotImplementedException(); }
	public bool CheckSet(string[] setIds) { throw new NotImplementedException(); }
}
