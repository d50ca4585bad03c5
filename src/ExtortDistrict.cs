using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class ExtortDistrict : MonoBehaviour
{
	public event Action<ExtortDistrict> OnExtort;
	public bool isUnlocked { get; set; }
	public DateTime cooldownTime { get; set; }
	public string districtName { get; set; }
	public float successRate { get; set; }
	public float cooldownDuration { get; set; }
	public bool onCooldown { get; set; }
	public UIButton extortButton { get; set; }
	public int CashReward() { throw new NotImplementedException(); }
}
