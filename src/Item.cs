using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class Item
{
	public string id { get; set; }
	public string name { get; set; }
	public string localizedName { get; set; }
	public ItemType type { get; set; }
	public float attack { get; set; }
	public float health { get; set; }
	public float critical { get; set; }
	public string specialEffect { get; set; }
	public string localizedSpecialEffect { get; set; }
	public string setID { get; set; }
	public string setName { get; set; }
	public string localizedSetName { get; set; }
	public string shopSpriteName { get; set; }
}
