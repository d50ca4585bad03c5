using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public static class StaticUtilities
{
	public static void SetGameObjectActive(Component component, bool active) { throw new NotImplementedException(); }
	public static void Add<T>(List<T> list, T[] items) { throw new NotImplementedException(); }
	public static T AddComponent<T>(GameObject go, T toCopy) where T : Component { throw new NotImplementedException(); }
	public static List<int> GetRandomNonRepeatingNumbers(int min, int max, int[] exceptions) { throw new NotImplementedException(); }
	public static void CopyTransformValues(Transform target, Transform source) { throw new NotImplementedException(); }
	public static void ResetTransformValues(this Transform t, bool local) { throw new NotImplementedException(); }
}
