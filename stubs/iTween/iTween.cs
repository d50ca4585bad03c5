using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class iTween : MonoBehaviour
{
	public static Hashtable Hash(params object[] args) { throw new NotImplementedException(); }
	public static void PunchPosition(GameObject target, Vector3 amount, float time) { throw new NotImplementedException(); }
	public static void PunchScale(GameObject target, Vector3 amount, float time) { throw new NotImplementedException(); }
	public static void ShakePosition(GameObject target, Hashtable args) { throw new NotImplementedException(); }
	public static void CameraFadeTo(float amount, float time) { throw new NotImplementedException(); }
	public static void CameraFadeTo(Hashtable args) { throw new NotImplementedException(); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { throw new NotImplementedException(); }
	public static void ScaleTo(GameObject target, Hashtable args) { throw new NotImplementedException(); }
	public static void ScaleFrom(GameObject target, Hashtable args) { throw new NotImplementedException(); }
	public static void MoveTo(GameObject target, Vector3 position, float time) { throw new NotImplementedException(); }
	public static void MoveTo(GameObject target, Hashtable args) { throw new NotImplementedException(); }
	public static void RotateAdd(GameObject target, Vector3 amount, float time) { throw new NotImplementedException(); }
	public enum EaseType
	{
		easeInQuad,
		easeOutQuad,
		easeOutQuart,
	}
}
