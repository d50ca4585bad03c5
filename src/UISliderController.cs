using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class UISliderController : MonoBehaviour
{
	public void SetValue(float value, bool animated, float fromValue, float duration) { throw new NotImplementedException(); }
	public float GetValue() { throw new NotImplementedException(); }
}
