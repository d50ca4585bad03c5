using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class CUISlider : MonoBehaviour
{
	public void SetValue(float value, bool animated = true) { throw new NotImplementedException(); }
}
