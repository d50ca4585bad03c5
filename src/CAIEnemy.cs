using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class CAIEnemy : MonoBehaviour
{
	public CharacterData cdata { get; set; }
	public bool isLeader { get; set; }
	public float currentHealthRatio { get; set; }
	public Vector3 position { get; set; }
	public bool ghostMode { get; set; }
	public int tauntIndex { get; set; }
	public int currentAnimatorStateInfoNameHash { get; set; }
	public void ApplyStatsMultiplier(float multiplier) { throw new NotImplementedException(); }
	public void ApplyStatsMultiplier(CharacterData.StatType type, float multiplier) { throw new NotImplementedException(); }
	public void StopUpdateState() { throw new NotImplementedException(); }
	public void ResetUpdateState() { throw new NotImplementedException(); }
	public void LookAt(Vector3 position) { throw new NotImplementedException(); }
	public void LookAt(Transform target) { throw new NotImplementedException(); }
	public void GhostMoveTo(Vector3 position) { throw new NotImplementedException(); }
	public void SetSpecialAttackElementsLayer(int layer) { throw new NotImplementedException(); }
}
