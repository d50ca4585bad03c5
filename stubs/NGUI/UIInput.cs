using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class UIInput : MonoBehaviour
{
	// Host side: one typed character, through onValidate, then onChange.
	public void TypeCharacter(char c) { throw new NotImplementedException(); }
	public delegate char OnValidate(string text, int charIndex, char addedChar);
	public UIInput.OnValidate onValidate;
	public List<EventDelegate> onChange;
	public void UpdateLabel() { throw new NotImplementedException(); }
}
