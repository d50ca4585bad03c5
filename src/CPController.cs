using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class CPController : MonoBehaviour
{
	public CharacterData cdata { get; set; }
	public bool onBlock { get; set; }
	public bool onSpecialAttackPattern { get; set; }
	public bool isAlive { get; set; }
	public float currentHealthRatio { get; set; }
	public float currentStaminaRatio { get; set; }
	public Vector3 position { get; set; }
	public Transform playerTransformLink { get; set; }
	public void AttackPattern() { throw new NotImplementedException(); }
	public void SpecialAttackPattern() { throw new NotImplementedException(); }
	public void SwitchMember() { throw new NotImplementedException(); }
	public void SetControllersEnabled(bool enabled) { throw new NotImplementedException(); }
	public void StopSpecialAttackElements() { throw new NotImplementedException(); }
	public void LookAt(Transform target) { throw new NotImplementedException(); }
	public void StopMove() { throw new NotImplementedException(); }
	public void StartPetAI() { throw new NotImplementedException(); }
	public void ResetNavMesh() { throw new NotImplementedException(); }
	public void EnablePrestigeAura(bool enable) { throw new NotImplementedException(); }
	public void UpdateEnemyIndicators(List<CAIEnemy> enemies) { throw new NotImplementedException(); }
	public void HideEnemyIndicators() { throw new NotImplementedException(); }
}
